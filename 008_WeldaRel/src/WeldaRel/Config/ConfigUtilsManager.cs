/*
 * Runs the dialog-driven configuration tools of a Ginger component: after SetAppManager binds it
 * to a GingerAppManager and a ConfigGingerComponent, its methods create, clone and edit encrypted
 * update-info files, and encrypt, test and convert DataSet files. An update-info file is a .upd
 * file with companion .key and .iv files of the same base name. The clone and edit commands find
 * those companions by swapping the extension, so the three files must stay together in one folder.
 * Most methods dereference AppManager, so SetAppManager must be called before them, and they fail
 * once Release has cleared it.
 */
using GingerCore;
using GingerCore.Config;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Windows.Forms;
using System.Data;

namespace WeldaRel.Config
{
    public class ConfigUtilsManager : IGingerComponent
    {
        /// <summary>
        /// Set only by SetAppManager, and only when it is given a ConfigGingerComponent; until then
        /// ConfigID, GetDescription and GetDisplayName have no config to read.
        /// </summary>
        ConfigGingerComponent _config;

        public int ConfigID { get { return _config.ID; } }

        public GingerAppManager AppManager { get; private set; }

        public void Dispose()
        {
            Release();
        }

        public string GetDescription()
        {
            return _config.Description;
        }

        public string GetDisplayName()
        {
            return _config.DisplayName;
        }

        public void Release()
        {
            // Only the manager reference is cleared; _config and the configurable FTP values keep
            // their contents.
            AppManager = null;            
        }

        /// <summary>
        /// The [Configurable] properties below are the targets of the Apply(this) call in
        /// SetAppManager.
        /// </summary>
        [Configurable]
        public string BinFtp { get; set; }

        [Configurable]
        public string BinFtpUser { get; set; }

        [Configurable]
        public string BinFtpPass { get; set; }

        [Configurable]
        public string ConfigFtp { get; set; }

        [Configurable]
        public string ConfigFtpUser { get; set; }

        [Configurable]
        public string ConfigFtpPass { get; set; }


        /// <summary>
        /// A null manager returns false before the config is examined. A config of any other type
        /// is reported through SendConfigurationError and also returns false, leaving AppManager
        /// set and _config unchanged. Extended properties are applied only on success.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            if (AppManager == null) return false;

            if (config is ConfigGingerComponent)
                _config = (ConfigGingerComponent)config;
            else
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }

            _config.GetExtendedConfigProperties().Apply(this);

            return true;
        }

        /// <summary>
        /// Returns the edited info only when the dialog closes with OK; cancelling gives null,
        /// which callers treat as abort.
        /// </summary>
        public UpdateInfoConfig CreateNewUpdateInfoConfig()
        {
            using (var frm = new FormUpdateInfoConfigEdit())
            {
                frm.Text = "Новый ключ";
                frm.SetNew();
                if (frm.ShowDialog() == DialogResult.OK)
                    return frm.Info;
                return null;
            }
        }

        public void CreateUpdateKey()
        {
            var info = CreateNewUpdateInfoConfig();
            if (info == null)
                return;

            SaveUpdateInfoConfig(info);
        }

        /// <summary>
        /// Works like CreateNewUpdateInfoConfig, but the form is seeded with initialInfo and the
        /// caption comes from the caller; the clone and edit commands use it.
        /// </summary>
        public UpdateInfoConfig CreateUpdateInfoConfig(UpdateInfoConfig initialInfo, string caption)
        {
            using (var frm = new FormUpdateInfoConfigEdit())
            {
                frm.Text = caption;
                frm.SetInfo(initialInfo);
                if (frm.ShowDialog() == DialogResult.OK)
                    return frm.Info;
                return null;
            }
        }

        public void SaveUpdateInfoConfig(UpdateInfoConfig updateInfo)
        {
            using (var dlg = new SaveFileDialog())
            {
                // The suggested name comes from a fresh ID from the config manager, so an ID that
                // renders as 42 suggests 42.upd.
                dlg.FileName = AppManager.ConfigManager.NewID().ToString() + ".upd";
                dlg.DefaultExt = ".upd";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    byte[] encrypted;
                    byte[] key;
                    byte[] iv;

                    // CryptoUtils returns the ciphertext together with the key and IV it used. All
                    // three are needed to read the file again, so they are saved side by side.
                    CryptoUtils.GenerateEncrypted(updateInfo.ToString(), out encrypted, out key, out iv);
                    File.WriteAllBytes(dlg.FileName, encrypted);
                    // ChangeExtension keeps the directory and base name, so folder/42.upd gets
                    // folder/42.key and folder/42.iv, the same paths that CloneUpdateKey and
                    // EditUpdateKey look up.
                    File.WriteAllBytes(Path.ChangeExtension(dlg.FileName, ".key"), key);
                    File.WriteAllBytes(Path.ChangeExtension(dlg.FileName, ".iv"), iv);
                }
            }
        }

        /// <summary>
        /// Используется для генерации ключей
        /// </summary>
        public void SaveUpdateInfoConfig1(UpdateInfoConfig updateInfo, string key = null, string iv = null)
        {
            // Encrypts with DES directly and lets the caller fix the key and IV as ASCII strings.
            // A null or empty value makes the provider generate that value instead.
            using (var dlg = new SaveFileDialog())
            {
                dlg.FileName = AppManager.ConfigManager.NewID().ToString() + ".upd";
                dlg.DefaultExt = ".upd";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Encoding encoding = Encoding.UTF8;
                    var stream = new FileStream(dlg.FileName, FileMode.Create, FileAccess.Write);
                    var provider = new DESCryptoServiceProvider();

                    // DES takes an 8-byte key and IV, so a supplied string must encode to exactly
                    // 8 ASCII bytes; otherwise the provider rejects the assignment with an
                    // exception.
                    if (string.IsNullOrEmpty(key))
                        provider.GenerateKey();
                    else
                        provider.Key = Encoding.ASCII.GetBytes(key);

                    if (string.IsNullOrEmpty(iv))
                        provider.GenerateIV();
                    else
                        provider.IV = Encoding.ASCII.GetBytes(iv);

                    // Closing encStream writes the final padded block, so it has to happen before
                    // the file stream is closed.
                    var encStream = new CryptoStream(stream, provider.CreateEncryptor(), CryptoStreamMode.Write);
                    byte[] Buffer = encoding.GetBytes(updateInfo.ToString());

                    encStream.Write(Buffer, 0, Buffer.Length);

                    encStream.Close();
                    stream.Close();

                    // Key and IV files are written only for values generated here. A
                    // caller-supplied key or IV is not saved, so the caller must keep it to
                    // decrypt the file.
                    if (string.IsNullOrEmpty(key))
                        File.WriteAllBytes(Path.ChangeExtension(dlg.FileName, ".key"), provider.Key);
                    if (string.IsNullOrEmpty(iv))
                        File.WriteAllBytes(Path.ChangeExtension(dlg.FileName, ".iv"), provider.IV);

                    ShellUtils.OpenFile(Path.GetDirectoryName(dlg.FileName));
                }
            }
        }

        /// <summary>
        /// Decrypts an existing .upd with its .key and .iv and lets the user edit a copy.
        /// SaveUpdateInfoConfig then saves the copy as a new file set with its own key and IV, and
        /// the source files are left untouched.
        /// </summary>
        public void CloneUpdateKey()
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "update info|*.upd";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    var keyFile = Path.ChangeExtension(dlg.FileName, ".key");
                    var ivFile = Path.ChangeExtension(dlg.FileName, ".iv");

                    // Each missing companion file is reported as an error and ends the command
                    // before any file is read.
                    if (!File.Exists(keyFile))
                    {
                        AppManager.SendMessage("Не найден файл ключа", GetDisplayName(), MessageLevel.Error, false, false);
                        return;
                    }

                    if (!File.Exists(ivFile))
                    {
                        AppManager.SendMessage("Не найден файл вектора", GetDisplayName(), MessageLevel.Error, false, false);
                        return;
                    }

                    var config = CryptoUtils.DecryptStringFromBytes(File.ReadAllBytes(dlg.FileName), File.ReadAllBytes(keyFile), File.ReadAllBytes(ivFile));

                    var newInfo = CreateUpdateInfoConfig(new UpdateInfoConfig(config), "Копирование");
                    if (newInfo != null)
                    {
                        SaveUpdateInfoConfig(newInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike CloneUpdateKey, this reuses the existing key and IV and overwrites the chosen
        /// .upd in place, so its .key and .iv files keep matching it.
        /// </summary>
        public void EditUpdateKey()
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "update info|*.upd";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    var keyFile = Path.ChangeExtension(dlg.FileName, ".key");
                    var ivFile = Path.ChangeExtension(dlg.FileName, ".iv");

                    if (!File.Exists(keyFile))
                    {
                        AppManager.SendMessage("Не найден файл ключа", GetDisplayName(), MessageLevel.Error, false, false);
                        return;
                    }

                    if (!File.Exists(ivFile))
                    {
                        AppManager.SendMessage("Не найден файл вектора", GetDisplayName(), MessageLevel.Error, false, false);
                        return;
                    }

                    var config = CryptoUtils.DecryptStringFromBytes(File.ReadAllBytes(dlg.FileName), File.ReadAllBytes(keyFile), File.ReadAllBytes(ivFile));

                    var newInfo = CreateUpdateInfoConfig(new UpdateInfoConfig(config), "Редактирование");
                    if (newInfo != null)
                    {
                        // The key and IV files are read again here rather than reused from the
                        // decrypt step; the result is identical as long as they have not changed
                        // in between.
                        var newContent = CryptoUtils.EncryptStringToBytes(newInfo.ToString(), File.ReadAllBytes(keyFile), File.ReadAllBytes(ivFile));
                        File.WriteAllBytes(dlg.FileName, newContent);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the XML DataSet, writes it encrypted under user and pass, then writes the
        /// credentials to a .txt beside the output, so data.ecfg gets data.txt.
        /// </summary>
        public void CreateEncryptedDataSet(string outputFileName, string user, string pass, string inputDataSetXMLFile)
        {
            var dataSet = new DataSet();
            dataSet.ReadXml(inputDataSetXMLFile);
            CryptoUtils.WriteEncryptedDataSet(outputFileName, dataSet, user, pass);
            File.WriteAllText(Path.ChangeExtension(outputFileName, ".txt"), "User = " + user + " Pass = " + pass);
        }

        public void EncryptDataSet()
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "XML files|*.xml";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    using (var dlg2 = new SaveFileDialog())
                    {
                        dlg2.Filter = "Encrypted config files|*.ecfg";
                        dlg2.DefaultExt = ".ecfg";
                        string user, pass;
                        // Because && short-circuits, the login prompt appears only after the save
                        // dialog returns OK; cancelling either step ends the command without
                        // writing anything.
                        if (dlg2.ShowDialog() == DialogResult.OK && InputUtils.SelectLoginPass(out user, out pass, "Задать доступ к данным"))
                        {
                            try
                            {
                                CreateEncryptedDataSet(dlg2.FileName, user, pass, dlg.FileName);
                            }
                            catch (Exception ex)
                            {
                                AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decrypts an .ecfg file with the entered credentials and shows its tables. Any exception
        /// while reading is reported, and the browser is not shown.
        /// </summary>
        public void TestEncriptedDataSet()
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "Encrypted dataset|*.ecfg";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string user, pass;
                    if (InputUtils.SelectLoginPass(out user, out pass, null))
                    {
                        using (DataSet ds = new DataSet())
                        {
                            try
                            {
                                CryptoUtils.ReadEncryptedDataSet(dlg.FileName, user, pass, ds);
                            }
                            catch (Exception e)
                            {
                                AppManager.SendMessage(e, GetDisplayName(), MessageLevel.Error);
                                return;
                            }

                            // A plain Form hosts the browser docked to fill it. ShowDialog blocks
                            // until the form is closed, after which the using block disposes the
                            // DataSet.
                            var frm = new Form();
                            var dsv = new DataSourceBrowser();
                            dsv.DataSet = ds;
                            dsv.Dock = DockStyle.Fill;
                            frm.Controls.Add(dsv);
                            frm.ShowDialog();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts a binary .gcfg runtime DataSet back to XML that can be edited.
        /// </summary>
        public void ConvertRuntimeDataSetToSource()
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "Runtime dataset|*.gcfg";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    var ds = DataUtils.ReadDataSetFromBinary(File.ReadAllBytes(dlg.FileName));
                    using (var dlg2 = new SaveFileDialog())
                    {
                        dlg2.Filter = "Project dataset|*.xml";
                        // GetFileName strips the folder, so only the name is proposed: data.gcfg
                        // suggests data.xml in whatever folder the dialog opens.
                        dlg2.FileName = Path.GetFileName(Path.ChangeExtension(dlg.FileName, ".xml"));
                        if (dlg2.ShowDialog() == DialogResult.OK)
                        {
                            ds.WriteXml(dlg2.FileName);
                            ShellUtils.OpenFile(Path.GetDirectoryName(dlg2.FileName));
                        }
                    }
                    // The DataSet is emptied and disposed whether or not the save dialog was
                    // confirmed.
                    DataUtils.EmptyDataSet(ds);
                    ds.Dispose();
                }
            }
        }


    }
}
