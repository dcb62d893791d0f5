/*
 * Holds a machine's name plus its list of settings; the list starts empty rather than null.
 */
using System.Collections.Generic;

namespace Models
{
    public class EquipSettings
    {
        public string strMainEquipName;
        public List<EquipSetting> listEquipSetting = new List<EquipSetting>();
    }

    public class EquipSetting
    {
    }
}
