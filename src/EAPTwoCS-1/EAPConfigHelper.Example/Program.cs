/*
 * Runs the configuration loader once with a ShareMemManager and exits with code 1 if it reports
 * failure. Otherwise it prints the loaded values from the static fields of ConfigHelper,
 * Equipments and HttpClientAdapter, which are only meaningful after InitializeFromXml has returned
 * true. It then drives the later steps in order: camera positions, boat and PPID lists, equipment
 * settings, and each machine's run setting. Boat and PPID lists are printed after their Save calls
 * because the tests show those calls copy the lists onto each Equipment.
 */
using Models;
using System;
using System.Collections.Generic;
using System.Linq;
using ZP.Net;
using ZP.V2U;

namespace EAPConfigHelper.Example
{
    internal static class Program
    {
        private static int Main()
        {
            if (!ConfigHelper.InitializeFromXml(new ShareMemManager()))
            {
                Console.WriteLine("Loading ConfigData/EAPUIConfig.xml failed");
                return 1;
            }
            Console.WriteLine($"App {ConfigHelper.AppID}, machine type {ConfigHelper.EquipmentType}");
            foreach (Equipment equip in Equipments.DefaultEquipList)
            {
                Console.WriteLine($"Machine {equip.EquipID} {equip.EquipName}: barcode {equip.Barcode}, camera {equip.CameraSerial}, time mode {equip.TimeMode}, IO ports {Join(equip.IOPort)}, status {equip.Status}");
            }
            Console.WriteLine($"Status colours: running {ConfigHelper.EquipRunStatusColor.Name}, idle {ConfigHelper.EquipIdleStatusColor.Name}, others {ConfigHelper.EquipOthersStatusColor1.Name} {ConfigHelper.EquipOthersStatusColor2.Name}");
            // strUrl, strName and strFolder are parallel lists in which entry i of each describes
            // one image service, so the other two must hold at least as many entries as strUrl.
            for (int i = 0; i < HttpClientAdapter.strUrl.Count; i++)
            {
                Console.WriteLine($"Image service {HttpClientAdapter.strName[i]}: {HttpClientAdapter.strUrl[i]}, folder {HttpClientAdapter.strFolder[i]}");
            }
            Console.WriteLine($"Result path {ConfigHelper.resultPath}, AutoStart {ConfigHelper.AutoStart}, AutoComplete {ConfigHelper.AutoComplete}, ShowStartPic {ConfigHelper.ShowStartPic}, ShowStartPicRotate {ConfigHelper.ShowStartPicRotate}");
            Console.WriteLine($"MES {ConfigHelper.strMESURL}, timeout {ConfigHelper.iMaxMESTimeOut} ms, tries {ConfigHelper.iMaxMESTry}, run mode {ConfigHelper.runMode}");
            BarcodeReaderConfig reader = ConfigHelper.DefBacodeReaderConfig;
            Console.WriteLine($"Barcode reader {reader.Model} on {reader.CommPort} {reader.Baudrate} {reader.Databits} {reader.Parity} {reader.Stopbits} {reader.Handshake}, lot end code {reader.LotScanEndCode}");
            Console.WriteLine($"Screen source {ConfigHelper.Source}");
            // Pairs each lot display name with the location at the same index, using the index
            // argument that Select supplies.
            Console.WriteLine("Lot display: " + Join(ConfigHelper.lotDisplayName.Select((name, i) => name + "@" + ConfigHelper.lotDisplayLocation[i])));
            Console.WriteLine($"Screen checks: location {Join(ConfigHelper.Location)}, PPID {Join(ConfigHelper.PPIDCheck)}, process end {ConfigHelper.ProcessComplete}; saves: processing {Join(ConfigHelper.ProcessingValue)}, result {Join(ConfigHelper.ResultCheck)}");
            Console.WriteLine($"Screen removal: frequency {ConfigHelper.deleteFrequency} at {ConfigHelper.deleteTimeHour:00}:{ConfigHelper.deleteTimeMin:00}");
            // A null sp prints as none instead of port details.
            Console.WriteLine($"IO control {ConfigHelper.ioBrand}, on/off {ConfigHelper.IOOnOffTime} ms, port " + (ConfigHelper.sp == null ? "none" : $"{ConfigHelper.sp.PortName} {ConfigHelper.sp.BaudRate} {ConfigHelper.sp.DataBits} {ConfigHelper.sp.Parity} {ConfigHelper.sp.StopBits}"));
            Console.WriteLine($"Messages: error mark {ConfigHelper.ErrorMark} {ConfigHelper.ErrorColor.Name}, OK mark {ConfigHelper.OKMark} {ConfigHelper.OKColor.Name}");
            // A null alarm node counts as zero alarms; otherwise each child node counts as one.
            Console.WriteLine($"SubmitBoat {ConfigHelper.SubmitBoat}, alarms {(ConfigHelper.alarm == null ? 0 : ConfigHelper.alarm.ChildNodes.Count)}");

            // Passes the number of configured camera serials as the camera count.
            ConfigHelper.InitCam(ConfigHelper.EquipCameraSerialList.Count);
            PrintPositions("LotIDPosition.json", ConfigHelper._LotIDPosition);
            PrintPositions("LotIDPosition2.json", ConfigHelper._LotIDPosition2);
            CameraLocation location = ConfigHelper.CameraLocation;
            Console.WriteLine(location == null ? "Camera location: none" : $"Camera location: left top {Show(location.left_top)}, right top {Show(location.right_top)}, left bottom {Show(location.left_buttom)}, right bottom {Show(location.right_buttom)}");

            // Each Init call fills a dictionary that the matching Save call writes back. The tests
            // show Save also assigns the lists to the Equipment objects printed below.
            ConfigHelper.InitBoat();
            ConfigHelper.SaveBoatConfig(ConfigHelper.dictBoatSetting);
            ConfigHelper.InitPPID();
            ConfigHelper.SavePPIDConfig(ConfigHelper.dictPPIDSetting);
            foreach (Equipment equip in Equipments.DefaultEquipList)
            {
                Console.WriteLine($"{equip.EquipName} boats: {Join(equip.boatList)}; PPIDs: {Join(equip.ppidList)}");
            }

            // Saves every machine's settings currently held in dictEquipSetting and prints the
            // returned success flag.
            Console.WriteLine("SaveEquipConfig: " + ConfigHelper.SaveEquipConfig(ConfigHelper.dictEquipSetting.Values.ToList()));
            foreach (string name in ConfigHelper.EquipmentNameList)
            {
                // The tests expect LoadRunSetting to return an object with an empty list when
                // nothing is saved, so such a machine prints 0 entries.
                Console.WriteLine($"Recipe/{name}/Setting.dat: {ConfigHelper.LoadRunSetting(name).listEquipSetting.Count} entries");
            }
            return 0;
        }

        private static void PrintPositions(string file, Dictionary<string, Position> positions)
        {
            // A null dictionary is treated as empty, so nothing prints.
            foreach (KeyValuePair<string, Position> position in positions ?? new Dictionary<string, Position>())
            {
                Console.WriteLine($"{file} {position.Key}: {Show(position.Value)}");
            }
        }

        private static string Show(Position position)
        {
            return $"({position.x}, {position.y})";
        }

        /// <summary>
        /// Null becomes none; otherwise the items are joined with single spaces, and an empty
        /// sequence gives an empty string.
        /// </summary>
        private static string Join(IEnumerable<string> items)
        {
            return items == null ? "none" : string.Join(" ", items);
        }
    }
}
