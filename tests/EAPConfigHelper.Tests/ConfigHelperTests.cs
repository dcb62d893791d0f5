/*
 * xUnit tests for ConfigHelper that run against copies of the shipped ConfigData files. Each test
 * gets its own temporary working directory, so relative paths such as Log/Error.log and Recipe
 * land there. The constructor clears the static Equipments and ConfigHelper collections, because
 * values loaded by one test would otherwise remain for the next. EditShipped derives altered files
 * from the untouched shipped copies, and InitializeClosingWarning closes any window that
 * initialization opens.
 */
using Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZP.Net;

namespace EAPConfigHelper.Tests
{
    public class ConfigHelperTests : IDisposable
    {
        /// <summary>
        /// Resolved from the test binary's folder rather than the working directory, so it stays
        /// valid after the constructor changes directories.
        /// </summary>
        private static readonly string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigData");
        private readonly string start = Environment.CurrentDirectory;

        public ConfigHelperTests()
        {
            // xUnit builds a new instance for each test, so every test gets a fresh GUID-named
            // folder as the process-wide current directory. Dispose restores the old directory but
            // leaves this folder on disk.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            Directory.CreateDirectory("ConfigData");
            // Only top-level files are copied, because GetFiles does not recurse into subfolders.
            foreach (string file in Directory.GetFiles(shipped))
            {
                File.Copy(file, Path.Combine("ConfigData", Path.GetFileName(file)));
            }
            Reset();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = start;
        }

        private static void Reset()
        {
            Equipments.DefaultEquipList.Clear();
            Equipments.dictIDToEquipment.Clear();
            Equipments.dictNameToEquipment.Clear();
            ConfigHelper.EquipNameList = "";
            // EquipCameraList is private and static, so it is cleared through reflection with a
            // null target.
            typeof(ConfigHelper).GetField("EquipCameraList", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "");
            ConfigHelper.dictEquipSetting.Clear();
            ConfigHelper.lotDisplayName.Clear();
            ConfigHelper.lotDisplayLocation.Clear();
            ConfigHelper.CameraLocation = null;
        }

        private static void EditShipped(string path, string from, string to)
        {
            // Always starts from the shipped copy, so repeated edits never stack. Replace changes
            // every occurrence, and an absent from string leaves the content unchanged.
            File.WriteAllText(path, File.ReadAllText(Path.Combine(shipped, Path.GetFileName(path))).Replace(from, to));
        }

        private static bool InitializeClosingWarning()
        {
            bool warned = false;
            // A Windows Forms timer only ticks while the thread pumps messages, so during the
            // blocking InitializeFromXml call it can fire only inside a window's modal loop. Each
            // tick closes every open form so that the call can return.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    // ToList takes a snapshot first, because closing a form removes it from
                    // OpenForms.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        warned = true;
                        form.Close();
                    }
                };
                timer.Start();
                bool result = ConfigHelper.InitializeFromXml();
                // Proves that a window appeared, not just that initialization returned false.
                Assert.True(warned);
                return result;
            }
        }

        [Fact]
        public void InitializeFromXmlReadsShippedSettings()
        {
            Assert.True(ConfigHelper.InitializeFromXml());
            Assert.Equal("LSL", ConfigHelper.EquipmentType);
            Assert.Equal(new[] { "LSL01", "LSL02" }, ConfigHelper.EquipmentNameList);
            Assert.Equal(new[] { "CAM01", "CAM02" }, ConfigHelper.EquipCameraSerialList);
            // Both lookups must yield the very same object, not equal copies.
            Assert.Same(Equipments.dictIDToEquipment["E01"], Equipments.dictNameToEquipment["LSL01"]);
            Assert.Equal(new[] { "1", "2" }, Equipments.dictNameToEquipment["LSL01"].IOPort);
            Assert.Null(Equipments.dictNameToEquipment["LSL02"].IOPort);
            Assert.All(Equipments.DefaultEquipList, equip => Assert.Equal("Idle", equip.Status));
            Assert.Equal(new[] { "LSL01", "LSL02" }, ConfigHelper.dictEquipSetting.Keys);
            Assert.Equal("http://127.0.0.1:8080/", HttpClientAdapter.strUrl.Single());
            Assert.Equal(9600, ConfigHelper.DefBacodeReaderConfig.Baudrate);
            Assert.Equal("0D", ConfigHelper.DefBacodeReaderConfig.LotScanEndCode);
            Assert.Equal("http://127.0.0.1/WebService/Service.asmx", ConfigHelper.strMESURL);
            Assert.Equal(ScreenSource.Camera, ConfigHelper.Source);
            Assert.Equal(new[] { 0, 1 }, ConfigHelper.lotDisplayLocation);
            Assert.Equal(new[] { "PPID", "Recipe" }, ConfigHelper.PPIDCheck);
            Assert.Equal(IOControlCategory.Serial, ConfigHelper.ioBrand);
            Assert.Equal(StopBits.One, ConfigHelper.sp.StopBits);
            Assert.True(ConfigHelper.SubmitBoat);
        }

        [Fact]
        public void InitializeFromXmlFailsOnBrokenOrMissingFile()
        {
            // Removing the SubmitBoat element should make loading return false and record a
            // NullReferenceException in Log/Error.log under the temporary folder.
            EditShipped(ConfigHelper.strProgramSettingPath, "<SubmitBoat>true</SubmitBoat>", "");
            Assert.False(ConfigHelper.InitializeFromXml());
            Assert.Contains("NullReferenceException", File.ReadAllText("Log/Error.log"));

            Reset();
            File.Delete(ConfigHelper.strProgramSettingPath);
            Assert.False(ConfigHelper.InitializeFromXml());
        }

        [Fact]
        public void InitializeFromXmlWarnsOnDuplicateNameOrId()
        {
            // A shared machine name, and then a shared ID, should each open a warning window and
            // make loading return false.
            EditShipped(ConfigHelper.strProgramSettingPath, "name=\"LSL02\"", "name=\"LSL01\"");
            Assert.False(InitializeClosingWarning());

            Reset();
            EditShipped(ConfigHelper.strProgramSettingPath, "id=\"E02\"", "id=\"E01\"");
            Assert.False(InitializeClosingWarning());
        }

        [Fact]
        public void InitCamReadsBothFilesAndCameraLocation()
        {
            // With two cameras, both position files are read, and CameraLocation takes its four
            // corners from the positions.
            Assert.True(ConfigHelper.InitCam(2));
            Assert.Equal(4, ConfigHelper._LotIDPosition.Count);
            Assert.Equal(420, ConfigHelper._LotIDPosition2["LeftButtom"].y);
            CameraLocation location = ConfigHelper.CameraLocation;
            Assert.Equal((100, 80), (location.left_top.x, location.left_top.y));
            Assert.Equal((540, 80), (location.right_top.x, location.right_top.y));
            Assert.Equal((100, 400), (location.left_buttom.x, location.left_buttom.y));
            Assert.Equal((540, 400), (location.right_buttom.x, location.right_buttom.y));
        }

        [Fact]
        public void InitCamWithoutFilesOrCornerGivesNoCameraLocation()
        {
            // Assert.Empty throws on null, so without the files the dictionaries must be empty,
            // not null.
            File.Delete(ConfigHelper.strLotIDPositionConfig);
            File.Delete(ConfigHelper.strLotIDPositionConfig2);
            ConfigHelper.InitCam(2);
            Assert.Empty(ConfigHelper._LotIDPosition);
            Assert.Empty(ConfigHelper._LotIDPosition2);

            // Dropping the LeftTop entry leaves three positions, and without that corner no
            // CameraLocation is built.
            EditShipped(ConfigHelper.strLotIDPositionConfig, "\"LeftTop\": { \"x\": 100, \"y\": 80 },", "");
            ConfigHelper.InitCam(1);
            Assert.Equal(3, ConfigHelper._LotIDPosition.Count);
            Assert.Null(ConfigHelper.CameraLocation);
        }

        [Fact]
        public void BoatListIsReadOnlyWhenSubmittedAndApplied()
        {
            Assert.True(ConfigHelper.InitializeFromXml());
            ConfigHelper.InitBoat();
            Assert.True(ConfigHelper.SaveBoatConfig(ConfigHelper.dictBoatSetting));
            Assert.Equal(new[] { "BT003", "BT004" }, Equipments.dictNameToEquipment["LSL02"].boatList);

            // With SubmitBoat false, InitBoat loads nothing, yet SaveBoatConfig still assigns the
            // caller's list. The dictionary is replaced first so that leftovers cannot hide this.
            ConfigHelper.SubmitBoat = false;
            ConfigHelper.dictBoatSetting = new Dictionary<string, Boat>();
            ConfigHelper.InitBoat();
            Assert.Empty(ConfigHelper.dictBoatSetting);
            Boat boats = new Boat { BoatList = new List<string> { "BT009" } };
            Assert.True(ConfigHelper.SaveBoatConfig(new Dictionary<string, Boat> { { "LSL01", boats } }));
            Assert.Equal(boats.BoatList, Equipments.dictNameToEquipment["LSL01"].boatList);
        }

        [Fact]
        public void PPIDListIsReadOnlyForLSLAndApplied()
        {
            Assert.True(ConfigHelper.InitializeFromXml());
            ConfigHelper.InitPPID();
            Assert.True(ConfigHelper.SavePPIDConfig(ConfigHelper.dictPPIDSetting));
            Assert.Equal(new[] { "PPID-A", "PPID-B" }, Equipments.dictNameToEquipment["LSL01"].ppidList);

            // With type DIE instead of LSL, InitPPID loads nothing, while SavePPIDConfig still
            // assigns the caller's list to ppidList.
            ConfigHelper.EquipmentType = "DIE";
            ConfigHelper.dictPPIDSetting = new Dictionary<string, Boat>();
            ConfigHelper.InitPPID();
            Assert.Empty(ConfigHelper.dictPPIDSetting);
            Boat ppids = new Boat { BoatList = new List<string> { "PPID-Z" } };
            Assert.True(ConfigHelper.SavePPIDConfig(new Dictionary<string, Boat> { { "LSL01", ppids } }));
            Assert.Equal(ppids.BoatList, Equipments.dictNameToEquipment["LSL01"].ppidList);
        }

        [Fact]
        public void RunSettingIsSavedWithBackupAndLoaded()
        {
            EquipSettings setting = new EquipSettings { strMainEquipName = "LSL01" };
            // The second save should keep the first version, with its empty list, as
            // Setting.dat.bk, and store the one-entry list as the current file.
            Assert.True(ConfigHelper.SaveRunSetting(setting));
            setting.listEquipSetting.Add(new EquipSetting());
            Assert.True(ConfigHelper.SaveRunSetting(setting));
            Assert.Empty(JsonIOTool.ReadJsonFrom<EquipSettings>("Recipe/LSL01/Setting.dat.bk").listEquipSetting);
            Assert.Single(ConfigHelper.LoadRunSetting("LSL01").listEquipSetting);

            // An unknown machine yields an object with a null name and an empty list, not null.
            EquipSettings none = ConfigHelper.LoadRunSetting("LSL09");
            Assert.Null(none.strMainEquipName);
            Assert.Empty(none.listEquipSetting);

            // A setting file holding JSON null must not break loading; that machine then gets an
            // empty list.
            File.WriteAllText("Recipe/LSL01/Setting.dat", "null");
            Assert.True(ConfigHelper.InitializeFromXml());
            Assert.Empty(ConfigHelper.dictEquipSetting["LSL01"].listEquipSetting);
        }

        [Fact]
        public void SaveEquipConfigSavesAndAppliesEachMachine()
        {
            Assert.True(ConfigHelper.InitializeFromXml());
            EquipSettings setting = new EquipSettings { strMainEquipName = "LSL02" };
            setting.listEquipSetting.Add(new EquipSetting());
            // Only LSL02 is passed, so only its listNotAllowed is set and LSL01 keeps null. The
            // save also updates dictEquipSetting and the file that LoadRunSetting reads.
            Assert.True(ConfigHelper.SaveEquipConfig(new List<EquipSettings> { setting }));
            Assert.Single(Equipments.dictNameToEquipment["LSL02"].listNotAllowed);
            Assert.Null(Equipments.dictNameToEquipment["LSL01"].listNotAllowed);
            Assert.Single(ConfigHelper.dictEquipSetting["LSL02"].listEquipSetting);
            Assert.Single(ConfigHelper.LoadRunSetting("LSL02").listEquipSetting);
        }
    }
}
