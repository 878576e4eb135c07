/*
 * Extends ClsGy_Base_Model with two DateTime fields that default to DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>
    /// 厂休设置实体
    /// </summary>
    public class ClsGy_FactoryDayOff_Model : ClsGy_Base_Model
    {
        public DateTime HFactoryDayOffDate;
        public DateTime HNoFactoryDayOffDate;
    }
}
