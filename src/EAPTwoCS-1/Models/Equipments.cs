/*
 * Shared static registry of machines, with a list plus lookups by ID and by name that the tests
 * expect to point at the same Equipment objects.
 */
using System.Collections.Generic;

namespace Models
{
    public static class Equipments
    {
        public static List<Equipment> DefaultEquipList = new List<Equipment>();
        public static Dictionary<string, Equipment> dictIDToEquipment = new Dictionary<string, Equipment>();
        public static Dictionary<string, Equipment> dictNameToEquipment = new Dictionary<string, Equipment>();

        /// <summary>
        /// Sets each machine to Idle, but only the machines in DefaultEquipList are touched.
        /// </summary>
        public static void InitializeEquipStatusConfig()
        {
            foreach (Equipment equip in DefaultEquipList)
            {
                equip.Status = "Idle";
            }
        }
    }
}
