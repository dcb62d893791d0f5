/*
 * Holds one machine's configuration and runtime state as public fields.
 */
using System.Collections.Generic;

namespace Models
{
    public class Equipment
    {
        public string EquipID;
        public string EquipName;
        public string Barcode;
        public string CameraSerial;
        public int TimeMode;
        /// <summary>
        /// May be null, as the tests expect for one machine.
        /// </summary>
        public string[] IOPort;
        public string Status;
        /// <summary>
        /// These three lists stay null until settings are applied to the machine.
        /// </summary>
        public List<EquipSetting> listNotAllowed;
        public List<string> boatList;
        public List<string> ppidList;
    }
}
