/*
 * Loads the application's runtime settings into static fields and shared lists, and saves
 * per-equipment settings back. InitializeFromXml reads the main XML settings document, registers
 * every equipment entry in the Equipments lookups, and loads each equipment's JSON setting from
 * its Recipe folder. It then fills the barcode reader, MES, screen-check, IO and message settings.
 * It has to run before InitBoat and InitPPID, because they test SubmitBoat and EquipmentType,
 * which it sets. InitCam loads the lot ID position tables, and the lazy CameraLocation property
 * builds a four-corner location from the first table when it is first read.
 */
using Models;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using ZP.Log;
using ZP.Net;
using System.Drawing;
using ZP.V2U;

namespace EAPConfigHelper
{
    public class ConfigHelper
    {
        /// <summary>
        /// These paths are relative, so they resolve against the process's current working
        /// directory, not the executable's folder.
        /// </summary>
        public static string strCameraConfig = "./ConfigData/CameraParam.json";
        public static string strLotIDPositionConfig = "./ConfigData/LotIDPosition.json";
        public static string strLotIDPositionConfig2 = "./ConfigData/LotIDPosition2.json";
        public static string strProgramSettingPath = "./ConfigData/EAPUIConfig.xml";
        public static string strBoatConfig = "./ConfigData/Boat.json";
        public static string strPPIDConfig = "./ConfigData/PPID.json";
        public static string strUserDataPath = "./Temp/UserData.xml";
        public static string AppID = "";
        public static string strImagePath = "Image";

        public static int iLockTime = 100;
        public static int iRecgonizeInterval = 1000;
        public static int iWaitImageResponceTimeout = 2000;
        public static int ImageSaveTime = 2;
        public static bool bSimulate = false;
        public static bool bCameraSimulate = false;
        public static bool bImageModuleSimulate = false;
        public static bool bImageModuleAuto = false;
        /// <summary>
        /// This default only holds until InitializeFromXml replaces it with the trimmed text of the
        /// Result element.
        /// </summary>
        public static string resultPath = @"D:\";
        public static string strSimulateImagePath = "";

        public static int iEngraveNoLength = 8;

        /// <summary>
        /// This stays null until InitCam runs, and SetCameraLocation enumerates it, so
        /// CameraLocation must not be read before InitCam.
        /// </summary>
        public static Dictionary<string, Position> _LotIDPosition = null;
        /// <summary>
        /// InitCam only loads this when it is called with a value above 1; otherwise it stays null.
        /// </summary>
        public static Dictionary<string, Position> _LotIDPosition2 = null;
        public static bool bSetIDPosEnable = true;

        public static bool AutoStart = false;
        public static bool AutoComplete = false;
        public static bool ShowStartPic = false;
        public static bool ShowStartPicRotate = false;

        public static Color EquipRunStatusColor = Color.YellowGreen;
        public static Color EquipIdleStatusColor = Color.Gray;
        public static Color EquipOthersStatusColor1 = Color.Yellow;
        public static Color EquipOthersStatusColor2 = Color.Red;

        public static string strMESURL = @"http://192.168.1.2/WebService/Service.asmx"; // WebService的URL
        public static int iMaxMESTimeOut = 30000;  //MES超时时间 毫秒
        public static int iMaxMESTry = 3;//MES连接次数
        public static int runMode = 10; //10--正常扣账  0--只保存数据，不扣账
        public static string EquipmentType = "";

        public static BarcodeReaderConfig DefBacodeReaderConfig = null;

        /// <summary>
        /// During the equipment loop this collects each name followed by a comma, and afterwards
        /// the trailing comma is trimmed and the string is split into EquipmentNameList.
        /// </summary>
        public static string EquipNameList = "";
        private static string EquipCameraList = "";

        public static string ErrorMark = "1";
        public static string OKMark = "0";
        public static Color ErrorColor = Color.Red;
        public static Color OKColor = Color.Black;
        public static Color OtherColor = Color.Black;

        public static List<string> EquipmentNameList = new List<string>();
        public static List<string> EquipCameraSerialList = new List<string>();

        /// <summary>
        /// lotDisplayName and lotDisplayLocation are parallel lists: index i of each comes from the
        /// same Display/LotInfo child. Both are appended to and never cleared.
        /// </summary>
        public static List<string> lotDisplayName = new List<string>();
        public static List<int> lotDisplayLocation = new List<int>();

        /// <summary>
        /// This stays null unless a Coms child has the id attribute "IO".
        /// </summary>
        public static SerialPortModel sp = null;
        public static int IOOnOffTime = 1000;

        public static IOControlCategory ioBrand;


        public static string url = null;
        public static int deleteFrequency = 0;
        public static int deleteTimeHour = 0;
        public static int deleteTimeMin = 0;

        /// <summary>
        /// These check and save lists come from element text split on ';'. For example "A;B" gives
        /// ["A","B"], and empty text gives a list holding one empty string.
        /// </summary>
        public static List<string> Location;
        public static List<string> PPIDCheck;
        public static string ProcessComplete;
        public static List<string> ResultCheck;
        public static List<string> ProcessingValue;

        /// <summary>
        /// Keyed by equipment name, with one LoadRunSetting result per distinct name.
        /// SaveEquipConfig updates existing entries but never adds new ones.
        /// </summary>
        public static Dictionary<string, EquipSettings> dictEquipSetting = new Dictionary<string, EquipSettings>();
        /// <summary>
        /// InitBoat and InitPPID replace these dictionaries only when their conditions hold;
        /// otherwise they stay empty.
        /// </summary>
        public static Dictionary<string, Boat> dictBoatSetting = new Dictionary<string, Boat>();
        public static Dictionary<string, Boat> dictPPIDSetting = new Dictionary<string, Boat>();

        public static ScreenSource Source;

        public static string VGA_ImgSavePath;
        public static bool SubmitBoat;

        /// <summary>
        /// Holds the raw Alarms node, which is null when the element is absent, because
        /// SelectSingleNode returns null for no match.
        /// </summary>
        public static XmlNode alarm = null;

        /// <summary>
        /// Returns false when the file is missing, when duplicate equipment names or IDs are found,
        /// or on any exception. Fields set before a failure keep their new values. Exceptions are
        /// logged through ZCLogger. A missing element or attribute surfaces as a
        /// NullReferenceException, and bad numbers as a FormatException. shareMemManager is only
        /// used when Source is VGA.
        /// </summary>
        public static bool InitializeFromXml(ShareMemManager shareMemManager = null)
        {
            try
            {
                // A missing file returns false without being logged, unlike parse errors.
                if (!File.Exists(strProgramSettingPath))
                    return false;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(strProgramSettingPath);
                XmlNode xmlConfigs = xmlDoc.SelectSingleNode("Configurations");

                // Attributes["name"] returns null for an absent attribute, so reading .Value
                // throws and lands in the catch block.
                AppID = xmlConfigs.Attributes["appID"].Value;

                XmlNode xEquips = xmlConfigs.SelectSingleNode("Equipments");
                EquipmentType = xEquips.Attributes["equipType"].Value;
                foreach (XmlNode xEquip in xEquips.ChildNodes)
                {
                    // Only comment nodes are skipped, so every other child needs the id, name,
                    // barcode, CameraSerial and timemode attributes. ioport is optional and is
                    // split on single spaces, so "1 2" becomes ["1","2"].
                    if (xEquip.NodeType == XmlNodeType.Comment) continue;
                    Equipment equip = new Equipment
                    {
                        EquipID = xEquip.Attributes["id"].Value.Trim(),
                        EquipName = xEquip.Attributes["name"].Value.Trim(),
                        Barcode = xEquip.Attributes["barcode"].Value.Trim(),
                        CameraSerial = xEquip.Attributes["CameraSerial"].Value.Trim(),
                        TimeMode = Convert.ToInt32(xEquip.Attributes["timemode"].Value.Trim()),
                        IOPort = xEquip.Attributes["ioport"] == null ? null : xEquip.Attributes["ioport"].Value.Trim().Split(' '),
                    };
                    EquipNameList += equip.EquipName+',';
                    EquipCameraList += equip.CameraSerial+',';
                    // Every entry goes into DefaultEquipList even when its ID or name repeats,
                    // while the dictionaries keep only the first occurrence. The count comparisons
                    // below rely on that difference.
                    Equipments.DefaultEquipList.Add(equip);
                    if (!Equipments.dictIDToEquipment.ContainsKey(equip.EquipID))
                    {
                        Equipments.dictIDToEquipment.Add(equip.EquipID, equip);
                    }
                    if (!Equipments.dictNameToEquipment.ContainsKey(equip.EquipName))
                    {
                        Equipments.dictNameToEquipment.Add(equip.EquipName, equip);
                    }

                    // LoadRunSetting also creates ./Recipe/<name> when it is missing, so this loop
                    // creates one folder per distinct name.
                    if (!dictEquipSetting.ContainsKey(equip.EquipName))
                    {
                        EquipSettings item = LoadRunSetting(equip.EquipName);
                        // The name is assigned after loading, so the dictionary key matches the
                        // XML name even when the saved file held a different or empty name.
                        item.strMainEquipName = equip.EquipName;
                        dictEquipSetting.Add(item.strMainEquipName, item);
                    }
                }
                // Trim(',') removes the trailing comma. For example "M1,M2," becomes "M1,M2",
                // which splits into ["M1","M2"].
                EquipNameList = EquipNameList.Trim(',');
                EquipCameraList = EquipCameraList.Trim(',');
                EquipmentNameList = new List<string>(EquipNameList.Split(','));
                EquipCameraSerialList = new List<string>(EquipCameraList.Split(','));
                // Duplicate-name check. With three entries, two named "M1", DefaultEquipList has 3
                // items but dictNameToEquipment has 2, so the warning is shown and false is
                // returned. The already registered equipment stays in the lists.
                if (Equipments.dictNameToEquipment.Count != Equipments.DefaultEquipList.Count)
                {
                    MessageBox.Show("设备列表配置中存在相同的设备名，请检查", "配置文档错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (Equipments.dictIDToEquipment.Count != Equipments.DefaultEquipList.Count)
                {
                    MessageBox.Show("设备列表配置中存在相同的设备条码，请检查", "配置文档错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                XmlNode xEqpStatus = xmlConfigs.SelectSingleNode("EquipStatus");
                // Color.FromName does not throw on an unknown name; it returns a color that is not
                // a known color, with all components zero.
                EquipRunStatusColor = Color.FromName(xEqpStatus.Attributes["runningColor"].Value.Trim());
                EquipIdleStatusColor = Color.FromName(xEqpStatus.Attributes["idleColor"].Value.Trim());
                EquipOthersStatusColor1 = Color.FromName(xEqpStatus.Attributes["othersColor1"].Value.Trim());
                EquipOthersStatusColor2 = Color.FromName(xEqpStatus.Attributes["othersColor2"].Value.Trim());
                

                XmlNode xHttpService = xmlConfigs.SelectSingleNode("HttpServices");
                bImageModuleSimulate = Convert.ToBoolean(xHttpService.Attributes["bSimulate"].Value.Trim());
                bImageModuleAuto = Convert.ToBoolean(xHttpService.Attributes["auto"].Value.Trim());
                XmlNodeList xHttpServices = xHttpService.SelectNodes("HttpService");
                // All three lists are replaced and then appended to together, so index i in
                // strUrl, strFolder and strName always describes the same HttpService element.
                HttpClientAdapter.strUrl = new List<string>();
                HttpClientAdapter.strFolder = new List<string>();
                HttpClientAdapter.strName = new List<string>();
                foreach (XmlNode xHttpSrv in xHttpServices)
                {
                    HttpClientAdapter.strUrl.Add(xHttpSrv.Attributes["address"].Value);
                    HttpClientAdapter.strFolder.Add(xHttpSrv.Attributes["folder"].Value);
                    HttpClientAdapter.strName.Add(xHttpSrv.Attributes["name"].Value);
                }

                // InnerXml returns markup, so an escaped character such as "&amp;" in the element
                // text is kept in its escaped form rather than decoded.
                resultPath = xmlConfigs.SelectSingleNode("Result").InnerXml.Trim();
                // Convert.ToBoolean only accepts "true" or "false", case-insensitive. A value such
                // as "1" throws a FormatException and aborts the rest of the load.
                AutoStart = Convert.ToBoolean(xmlConfigs.SelectSingleNode("AutoStart").InnerXml.Trim());
                AutoComplete = Convert.ToBoolean(xmlConfigs.SelectSingleNode("AutoComplete").InnerXml.Trim());
                ShowStartPic = Convert.ToBoolean(xmlConfigs.SelectSingleNode("ShowStartPic").InnerXml.Trim());
                ShowStartPicRotate = Convert.ToBoolean(xmlConfigs.SelectSingleNode("ShowStartPicRotate").InnerXml.Trim());

                XmlNode BarcodeReader = xmlConfigs.SelectSingleNode("BarcodeReader");
                XmlNode xCom = BarcodeReader.SelectSingleNode("CommPort");
                XmlNode code = BarcodeReader.SelectSingleNode("Codes/LotScanEndCode");
                DefBacodeReaderConfig = new BarcodeReaderConfig()
                {
                    Model = BarcodeReader.Attributes["model"].Value,
                    CommPort = xCom.Attributes["portname"].Value,
                    Baudrate = Convert.ToInt32(xCom.Attributes["baudrate"].Value),
                    Databits = Convert.ToInt32(xCom.Attributes["databits"].Value),
                    Parity = xCom.Attributes["parity"].Value,
                    Stopbits = xCom.Attributes["stopbits"].Value,
                    Handshake = xCom.Attributes["handshake"].Value,
                    LotScanEndCode = code.InnerXml.Trim(),
                };

                strMESURL = xmlConfigs.SelectSingleNode("Mes/URL").InnerXml.Trim();
                iMaxMESTimeOut = Convert.ToInt32(xmlConfigs.SelectSingleNode("Mes/MesTimeout").InnerXml.Trim());
                iMaxMESTry = Convert.ToInt32(xmlConfigs.SelectSingleNode("Mes/MesTry").InnerXml.Trim());
                runMode = Convert.ToInt32(xmlConfigs.SelectSingleNode("Mes/RunMode").InnerXml.Trim());
                // Enum.Parse is case-sensitive on names and also accepts numeric strings.
                Source = (ScreenSource)Enum.Parse(typeof(ScreenSource), xmlConfigs.SelectSingleNode("ScreenSource").InnerXml.Trim());

                foreach (XmlNode xn in xmlConfigs.SelectSingleNode("Display/LotInfo").ChildNodes)
                {
                    lotDisplayName.Add(xn.Attributes["name"].Value);
                    lotDisplayLocation.Add(Convert.ToInt32(xn.Attributes["value"].Value));
                }
                Location = new List<string>(xmlConfigs.SelectSingleNode("Screen/Check/Location").InnerXml.Trim().Split(';'));
                PPIDCheck = new List<string>(xmlConfigs.SelectSingleNode("Screen/Check/PPID").InnerXml.Trim().Split(';'));
                ProcessComplete = xmlConfigs.SelectSingleNode("Screen/Check/ProcessEnd").InnerXml.Trim();
                ProcessingValue = new List<string>(xmlConfigs.SelectSingleNode("Screen/Save/Processing").InnerXml.Trim().Split(';'));
                ResultCheck = new List<string>(xmlConfigs.SelectSingleNode("Screen/Save/Result").InnerXml.Trim().Split(';'));

                XmlNode removeScreen = xmlConfigs.SelectSingleNode("RemoveScreen");
                deleteFrequency = Convert.ToInt32(removeScreen.Attributes["frequency"].Value);
                deleteTimeHour = Convert.ToInt32(removeScreen.Attributes["hour"].Value);
                deleteTimeMin = Convert.ToInt32(removeScreen.Attributes["min"].Value);
                ioBrand = (IOControlCategory)Enum.Parse(typeof(IOControlCategory), xmlConfigs.SelectSingleNode("IOControl/Category").InnerXml.Trim());
                IOOnOffTime = Convert.ToInt32(xmlConfigs.SelectSingleNode("IOControl/OnOffDuration").InnerXml.Trim());
                // Each Coms child must carry an id attribute. If several have the id "IO", the
                // last one wins.
                foreach (XmlNode node in xmlConfigs.SelectSingleNode("Coms").ChildNodes)
                {
                    if (node.Attributes["id"].Value.Equals("IO"))
                    {
                        sp = new SerialPortModel
                        {
                            PortName = node.Attributes["portname"].Value,
                            BaudRate = Convert.ToInt32(node.Attributes["baudrate"].Value),
                            DataBits = Convert.ToInt32(node.Attributes["databits"].Value),
                            Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), node.Attributes["parity"].Value),
                            StopBits = (System.IO.Ports.StopBits)Enum.Parse(typeof(System.IO.Ports.StopBits), node.Attributes["stopbits"].Value)
                        };
                    }
                }

                ErrorMark = xmlConfigs.SelectSingleNode("Message/Category/ErrorMessage").Attributes["mark"].Value;
                ErrorColor = Color.FromName(xmlConfigs.SelectSingleNode("Message/Category/ErrorMessage").Attributes["color"].Value);
                OKMark = xmlConfigs.SelectSingleNode("Message/Category/OKMessage").Attributes["mark"].Value;
                OKColor = Color.FromName(xmlConfigs.SelectSingleNode("Message/Category/OKMessage").Attributes["color"].Value);

                // Runs after every equipment entry is registered and the settings above are read.
                Equipments.InitializeEquipStatusConfig();
                if (Source == ScreenSource.VGA)
                {
                    // Only the VGA source hands the root Configurations node to the shared-memory
                    // manager.
                    shareMemManager.InitializeFromXmlFile(xmlConfigs);
                }
                // InitBoat depends on this flag, so InitBoat has to run after this method.
                SubmitBoat = Convert.ToBoolean(xmlConfigs.SelectSingleNode("SubmitBoat").InnerXml.Trim());
                alarm = xmlConfigs.SelectSingleNode("Alarms");
                return true;
            }
            catch (Exception err)
            {
                ZCLogger.SaveError(err);
            }
            return false;
        }

        /// <summary>
        /// Always returns true. When ReadJsonFrom yields null, an empty table is used instead, so
        /// _LotIDPosition is non-null afterwards. The second table is only read when num is greater
        /// than 1.
        /// </summary>
        public static bool InitCam(int num)
        {
            _LotIDPosition = JsonIOTool.ReadJsonFrom<Dictionary<string, Position>>(strLotIDPositionConfig);
            if (_LotIDPosition == null)
            {
                _LotIDPosition = new Dictionary<string, Position>();
            }

            if (num > 1)
            {
                _LotIDPosition2 = JsonIOTool.ReadJsonFrom<Dictionary<string, Position>>(strLotIDPositionConfig2);
                if (_LotIDPosition2 == null)
                {
                    _LotIDPosition2 = new Dictionary<string, Position>();
                }
            }
            return true;
        }
        /// <summary>
        /// Only reloads dictBoatSetting when SubmitBoat is true; otherwise the current dictionary
        /// is kept. Always returns true.
        /// </summary>
        public static bool InitBoat()
        {
            if (SubmitBoat)
            {
                dictBoatSetting = JsonIOTool.ReadJsonFrom<Dictionary<string, Boat>>(strBoatConfig);
                if (dictBoatSetting == null)
                {
                    dictBoatSetting = new Dictionary<string, Boat>();
                }
            }
            return true;
        }

        /// <summary>
        /// Loads the PPID table only when EquipmentType exactly equals "LSL", with a case-sensitive
        /// ordinal comparison. The table reuses the Boat type, and its BoatList holds the entries.
        /// Always returns true.
        /// </summary>
        public static bool InitPPID()
        {
            if (EquipmentType.Equals("LSL"))
            {
                dictPPIDSetting = JsonIOTool.ReadJsonFrom<Dictionary<string, Boat>>(strPPIDConfig);
                if (dictPPIDSetting == null)
                {
                    dictPPIDSetting = new Dictionary<string, Boat>();
                }
            }
            return true;
        }

        /// <summary>
        /// Reads ./Recipe/&lt;name&gt;/Setting.dat as JSON and never returns null. A missing file,
        /// a null read or any exception all yield a new EquipSettings, and exceptions are logged.
        /// </summary>
        public static EquipSettings LoadRunSetting(string strMainEquipName)
        {
            try
            {
                string configPath = "./Recipe/" + strMainEquipName;
                if (!Directory.Exists(configPath))
                {
                    Directory.CreateDirectory(configPath);
                }

                string strQualityConfig = configPath + "/Setting.dat";
                if (File.Exists(strQualityConfig))
                {
                    return JsonIOTool.ReadJsonFrom<EquipSettings>(strQualityConfig) ?? new EquipSettings();
                }
            }
            catch (Exception err)
            {
                ZCLogger.SaveError(err);
            }
            return new EquipSettings();
        }

        /// <summary>
        /// Copies Setting.dat to Setting.dat.bk before writing. If that backup copy fails, it
        /// returns false without writing. If the write throws, it logs the error and tries to copy
        /// the backup back. Returns true only after WriteJson completes without an exception.
        /// </summary>
        public static bool SaveRunSetting(EquipSettings equipSetting)
        {
            string strQualityConfig = "";
            try
            {
                string configPath = "./Recipe/" + equipSetting.strMainEquipName;
                if (!Directory.Exists(configPath))
                {
                    Directory.CreateDirectory(configPath);
                }
                strQualityConfig = configPath + "/Setting.dat";
                if (File.Exists(strQualityConfig))
                {
                    try
                    {
                        // The overwrite flag replaces any backup left by an earlier save.
                        File.Copy(strQualityConfig, strQualityConfig + ".bk", true);
                    }
                    catch
                    {
                        return false;
                    }
                }
                JsonIOTool.WriteJson(equipSetting, strQualityConfig);
                return true;
            }
            catch (Exception err)
            {
                ZCLogger.SaveError(err);
                try
                {
                    // Errors while restoring are swallowed, so the method still reaches return
                    // false.
                    File.Copy(strQualityConfig + ".bk", strQualityConfig, true);
                }
                catch
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Saves every setting in order, and one failure does not stop the rest. The in-memory
        /// equipment list and dictEquipSetting are only updated for settings that saved. Returns
        /// false if any save failed.
        /// </summary>
        public static bool SaveEquipConfig(List<EquipSettings> listSetting)
        {
            try
            {
                bool bSave = true;
                for (int j = 0; j < listSetting.Count; j++)
                {
                    if (SaveRunSetting(listSetting[j]))
                    {
                        for (int i = 0; i < Equipments.DefaultEquipList.Count; i++)
                        {
                            // Compares the part of the equipment name before the first '-'. For
                            // example, "M1-A" and "M1-B" both take setting "M1", and a name with
                            // no '-' is compared whole.
                            var equipName = Equipments.DefaultEquipList[i].EquipName.Split('-')[0];
                            if (equipName == listSetting[j].strMainEquipName)
                            {
                                // A new list is built, so later adds or removes on the setting's
                                // list do not change the equipment's list. The elements themselves
                                // are shared.
                                Equipments.DefaultEquipList[i].listNotAllowed = new List<EquipSetting>(listSetting[j].listEquipSetting);
                            }
                        }
                        if (dictEquipSetting.ContainsKey(listSetting[j].strMainEquipName))
                        {
                            dictEquipSetting[listSetting[j].strMainEquipName].listEquipSetting = new List<EquipSetting>(listSetting[j].listEquipSetting);
                        }
                    }
                    else
                    {
                        bSave = false;
                    }
                }
                return bSave;
            }
            catch (Exception err)
            {
                ZCLogger.SaveError(err);
            }
            return false;
        }

        /// <summary>
        /// Updates memory only: equipment boat lists whose name prefix matches a key, and existing
        /// dictBoatSetting entries. Keys absent from dictBoatSetting are not added. Returns false
        /// only on an exception, such as a null BoatList, which the List constructor rejects.
        /// </summary>
        public static bool SaveBoatConfig(Dictionary<string, Boat> listSetting)
        {
            try
            {
                foreach (string key in listSetting.Keys)
                {
                    for (int i = 0; i < Equipments.DefaultEquipList.Count; i++)
                    {
                        // Same prefix rule as in SaveEquipConfig: the text before the first '-'
                        // must equal the key.
                        var equipName = Equipments.DefaultEquipList[i].EquipName.Split('-')[0];
                        if (key.Equals(equipName))
                        {
                            Equipments.DefaultEquipList[i].boatList = new List<string>(listSetting[key].BoatList);
                        }
                    }
                    if (dictBoatSetting.ContainsKey(key))
                    {
                        dictBoatSetting[key].BoatList = new List<string>(listSetting[key].BoatList);
                    }
                   
                }
                
                return true;
            }
            catch (Exception err)
            {
                ZCLogger.SaveError(err);
            }
            return false;
        }

        /// <summary>
        /// Mirrors SaveBoatConfig, but fills each equipment's ppidList and dictPPIDSetting from the
        /// BoatList property of each value.
        /// </summary>
        public static bool SavePPIDConfig(Dictionary<string, Boat> listSetting)
        {
            try
            {
                foreach (string key in listSetting.Keys)
                {
                    for (int i = 0; i < Equipments.DefaultEquipList.Count; i++)
                    {
                        var equipName = Equipments.DefaultEquipList[i].EquipName.Split('-')[0];
                        if (key.Equals(equipName))
                        {
                            Equipments.DefaultEquipList[i].ppidList = new List<string>(listSetting[key].BoatList);
                        }
                    }
                    if (dictPPIDSetting.ContainsKey(key))
                    {
                        dictPPIDSetting[key].BoatList = new List<string>(listSetting[key].BoatList);
                    }
                }

                return true;
            }
            catch (Exception err)
            {
                ZCLogger.SaveError(err);
            }
            return false;
        }

        /// <summary>
        /// Built lazily on the first read. If the table lacks any of the four corners, the field
        /// stays null and every later read tries again. The setter assigns directly, so setting
        /// null forces a rebuild on the next read.
        /// </summary>
        public static CameraLocation CameraLocation
        {
            get
            {
                if (cameraLocation == null)
                {
                    SetCameraLocation();
                }

                return cameraLocation;
            }
            set
            {
                cameraLocation = value;
            }
        }

        private static CameraLocation cameraLocation;

        /// <summary>
        /// Maps exactly the keys "LeftTop", "RightTop", "LeftButtom" and "RightButtom",
        /// case-sensitive, and ignores other keys. It needs _LotIDPosition to be non-null, so
        /// InitCam must have run. The getter reads the field rather than this return value.
        /// </summary>
        private static CameraLocation SetCameraLocation()
        {
            cameraLocation = new CameraLocation();
            foreach (var positionName in _LotIDPosition.Keys)
            {
                if (positionName.Equals("LeftTop"))
                {
                    cameraLocation.left_top = _LotIDPosition[positionName];
                }
                else if (positionName.Equals("RightTop"))
                {
                    cameraLocation.right_top = _LotIDPosition[positionName];
                }
                else if (positionName.Equals("LeftButtom"))
                {
                    cameraLocation.left_buttom = _LotIDPosition[positionName];
                }
                else if (positionName.Equals("RightButtom"))
                {
                    cameraLocation.right_buttom = _LotIDPosition[positionName];
                }
            }
            // All four corners are required. For example, a table holding only LeftTop, RightTop
            // and LeftButtom leaves the field null, and CameraLocation returns null.
            if (cameraLocation.left_top == null ||
                cameraLocation.right_top == null ||
                cameraLocation.left_buttom == null ||
                cameraLocation.right_buttom == null)
            {
                cameraLocation = null;
            }
            return cameraLocation;
        }
    }
}
