/*
 * Implements a host-application service for a marking-code HTTP API. It resolves our INN, obtains
 * and stores bearer tokens, and queries documents, codes, products and receipts, showing the
 * results in WinForms viewers. SetAppManager must run first: it stores the application manager and
 * the config that most other members read, fills OurInn, and loads Token (MT stands) and TokenTA
 * (True API stands) from the database or from token files in the home folder. UseMT chooses
 * between the two API families for document lists and bodies. Static helpers build URLs, send GET
 * or POST requests with a bearer token, and parse, encode or format marking codes.
 */
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Net;
using GingerCore.Config;
using GingerCore;
using GingerCore.BuisnessObjects;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System;
using System.Linq;
using System.Globalization;
using chznak.winforms;

namespace chznak
{
    /// <summary>
    /// Сервис чз
    /// </summary>
    public class CZService : IGingerService
    {
        /// <summary>
        /// Конфиг
        /// </summary>
        ConfigService _config;

        #region 
        /// <summary>
        /// Стенд https://markirovka.crpt.ru
        /// </summary>
        [Configurable]
        public string StendUrl { get; set; }

        /// <summary>
        /// Стенд https://markirovka.crpt.ru/api/v3/facade/
        /// </summary>
        [Configurable]
        public string StendAdress { get; set; }

        /// <summary>
        /// Стенд https://markirovka.crpt.ru/api/v4/true-api/
        /// </summary>
        [Configurable]
        public string StendV4Adress { get; set; }

        /// <summary>
        /// Стенд https://markirovka.crpt.ru/api/v3/true-api/
        /// </summary>
        [Configurable]
        public string TrueAPIStend { get; set; }

        /// <summary>
        /// Стенд https://markirovka.crpt.ru/api/v4/true-api/
        /// </summary>
        [Configurable]
        public string TrueAPIStendV4 { get; set; }

        [Configurable]
        public string KriptoProGeneratorUrl { get; set; }

        /// <summary>
        /// Нашь инн
        /// </summary>
        [Configurable]
        public string OurInn { get; set; }

        /// <summary>
        /// Listed in the SetupService dialog because of UserProperty. Its getter and setter have no
        /// backing field; they go through the application variables and the settings stored under
        /// OUR_INN_KEY, so reading it may load the stored settings value and cache it.
        /// </summary>
        [UserProperty(true)]
        [PropertyDisplayName("Наш ИНН")]
        [PropertyDescription("Введите наш ИНН")]
        [PropertyGingerAppKey("OUR_INN")]
        public string InputOurINN
        {
            get
            {
                return GetInputInn();
            }
            set
            {
                SaveInputInn(value);
            }
        }


        /// <summary>
        /// Key shared by the application-variable cache and the per-config settings store for the
        /// INN entered by hand.
        /// </summary>
        static string OUR_INN_KEY = "OUR_INN";
        
        /// <summary>
        /// Blank input and a missing AppManager are ignored, so clearing the field in the dialog
        /// leaves the stored INN as it was. Otherwise the value goes both into the in-memory
        /// application variables, which GetInputInn reads first, and into the settings stored for
        /// this ConfigID.
        /// </summary>
        void SaveInputInn(string value)
        {
            if(string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            if(AppManager == null)
            {
                return;
            }
            
            AppManager.ApplicationVariables.Add(OUR_INN_KEY, value);
            AppManager.Settings.SaveStringProperty(this.ConfigID, OUR_INN_KEY, value);
        }

        /// <summary>
        /// Checks the application variables first and falls back to the settings for this ConfigID.
        /// A non-empty settings value is copied into the variables, so later calls are served from
        /// there. Returns an empty string when there is no AppManager or nothing is stored.
        /// </summary>
        string GetInputInn()
        {
            if(AppManager ==  null)
            {
                return string.Empty;
            }

            if (AppManager.ApplicationVariables.Contains(OUR_INN_KEY))
            {
                return AppManager.ApplicationVariables.GetStringOrEmpty(OUR_INN_KEY);
            }

            string inn = AppManager.Settings.ReadStringProperty(this.ConfigID, OUR_INN_KEY, string.Empty);
            if (!string.IsNullOrEmpty(inn))
            {
                AppManager.ApplicationVariables.Add(OUR_INN_KEY, inn);
            }

            return inn;
        }


        /// <summary>
        /// When true, document listing and document bodies go to the MT stands with Token, and
        /// SetAppManager and CreateToken also handle the MT token. When false, the True API stands
        /// and TokenTA are used. True API token handling runs in both cases.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Использовать МТ")]
        [PropertyDescription("По возможности использовать стенды MT для запросов")]
        public bool UseMT { get; set; }

        /// <summary>
        /// Наш токен
        /// </summary>
        public string Token { get; private set; }

        /// <summary>
        /// Bearer token for TrueAPIStend and TrueAPIStendV4. Token is the one sent to StendAdress,
        /// StendV4Adress and NkatalogUrl. Both have private setters and are set only by the read
        /// and create methods of this class.
        /// </summary>
        public string TokenTA { get; private set; }
        /// <summary>
        /// Команда получения нашего ИНН
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.GetData)]
        public int OurInnCommandID { get; set; }


        /// <summary>
        /// Команда сохранения токена в БД
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Update)]
        public int SaveTokenCommandID { get; set; }

        /// <summary>
        /// Команда сохранения токена в БД
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Update)]
        public int SaveTokenTACommandID { get; set; }
        

        /// <summary>
        /// Команда получения токена
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.GetData)]
        public int GetTokenCommandID { get; set; }

        /// <summary>
        /// Команда получения токена для TrueApi
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.GetData)]
        public int GetTokenTACommandID { get; set; }

        /// <summary>
        /// Урл сервера НК
        /// </summary>
        [Configurable]
        public string NkatalogUrl { get; set; }

        /// <summary>
        /// Скипает проверку токенов, если ОРГ нет в списке
        /// </summary>
        [Configurable,PropertyDescription("Не выдает ошибку при проверке наличия ИНН и формирует токены только если он задан")]
        public bool SkipTokenExistance { get; set; }

        /// <summary>
        /// Команда получения наших реквизитов (при успехе в формате XML по модели GingerCore.BuisnessObjects.Contragent)
        /// </summary>
        /// <remarks>
        /// Если выполнено успешо и ИНН не пустой то будет использоваться ОН
        /// </remarks>
        [Configurable(typeof(ConfigCommand))]
        [ConfigOptional,ConfigDisposable(IdentitySample.ContragentXML)]
        [ConfigCommandMethod(CommandMethod.GetData)]
        [PropertyDescription("Полчение наших реквизитов в формате XML по модели GingerCore.BuisnessObjects.Contragent. Если выполнено успешо и ИНН не пустой то будет использоваться ОН")]
        public int GetOurReqvisitXMLCommandID { get; set; }
        #endregion

        #region IGingerService

        /// <summary>
        /// Ид. конфига
        /// </summary>
        public int ConfigID { get { return _config.ID; } }

        /// <summary>
        /// Менеджер приложения 
        /// </summary>
        public GingerAppManager AppManager { get; private set; }


        /// <summary>
        /// Освобождает ресурсы
        /// </summary>
        public void Dispose()
        {
            // Dispose and Release only drop the AppManager reference. _config, OurInn and both
            // tokens keep their values.
            Release();
        }

        /// <summary>
        /// Возвращает описание конфигурации
        /// </summary>
        /// <returns></returns>
        public string GetDescription()
        {
            // GetDescription, GetDisplayName and ConfigID all read _config. They throw until
            // SetAppManager has accepted a ConfigService.
            return _config.Description;
        }

        /// <summary>
        /// Возвращает название/имя конфигурации
        /// </summary>
        /// <returns></returns>
        public string GetDisplayName()
        {
            return  _config.DisplayName;
        }


        /// <summary>
        /// Освобождает регурсы занятые сервисом
        /// </summary>
        public void Release()
        {
            if (AppManager != null)
            {
                AppManager = null;
            }
        }

        /// <summary>
        /// Выполение метрод в конце работы
        /// </summary>
        public void RunEndWorkMethods()
        {

        }


        /// <summary>
        /// Выполение метрод перед стартом работы
        /// </summary>
        public void RunStartWorkMethods()
        {
            
        }

        /// <summary>
        /// Встанавливает  менеджер приложения
        /// </summary>
        /// <param name="value">Менеджер приложения </param>
        /// <param name="config">template</param>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            // AppManager is assigned before any check, so a null argument or a rejected config
            // still replaces the previous manager.
            this.AppManager = value;

            if (this.AppManager == null)
            {
                return false;
            }

            // Only a ConfigService is accepted. Any other ConfigItem is reported to the host,
            // false is returned, and _config keeps its previous value.
            if(config is ConfigService)
            {
                _config = (ConfigService)config;
            }
            else
            {
                this.AppManager.SendConfigurationError(this, config);
                return false;
            }
            
            // Copies the configured values (stands, command IDs, flags) into the [Configurable]
            // properties. This must happen before anything below reads them, or the command checks
            // would see unset IDs.
            _config.GetExtendedConfigProperties().Apply(this);

            // INN resolution order: the requisites XML command first, then OurInnCommandID, then
            // the INN stored through InputOurINN. When the requisites command returns data that
            // parses, its INN replaces any configured OurInn. The later steps run only while
            // OurInn is still blank.
            if(this.AppManager.CheckCommandAvailable(GetOurReqvisitXMLCommandID))
            {
                object data = AppManager.ExecuteScalar(GetOurReqvisitXMLCommandID, new GingerContext());
                if(!ValueUtils.IsNullOrDBNull(data))
                {
                    string sxml = data.ToString();
                    Contragent cont = new Contragent();
                    try
                    {
                         // A parse failure is reported as a warning and OurInn keeps its previous
                         // value, so resolution falls through to the next sources.
                         cont.SetSerializeString(sxml);
                        OurInn = cont.INN;
                    }
                    catch (Exception ex)
                    {
                        AppManager.SendMessage("Ошибка чтения наших реквизитов", GetDisplayName(), MessageLevel.Warning);
                    }
                }
            }

            if(string.IsNullOrWhiteSpace(OurInn))
            {
                if (OurInnCommandID != 0)
                {
                    // The INN command receives this service's ConfigID as the ServiceID parameter.
                    object data = this.AppManager.ExecuteScalar(this.OurInnCommandID, new GingerContext("ServiceID", ConfigID));
                    if (!ValueUtils.IsNullOrDBNull(data))
                    {
                        OurInn = data.ToString();
                    }
                }
            }

            if(string.IsNullOrWhiteSpace(OurInn))
            {
                OurInn = GetInputInn();
                if (string.IsNullOrWhiteSpace(OurInn))
                {
                    // When no INN was found, a warning is sent and false is returned by default.
                    // With SkipTokenExistance the service is accepted, but the method returns
                    // before any token is loaded, so Token and TokenTA stay empty.
                    if (!SkipTokenExistance)
                    {
                        AppManager.SendMessage("Не указан (или отсутствует команада определения) ИНН для сервиса ЧЗ", GetDisplayName(), MessageLevel.Warning);
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            // Database tokens take priority. The file fallbacks below run only when these leave
            // the token empty.
            if(GetTokenCommandID != 0)
            {
                ReadTokenDB();
            }

            if (GetTokenTACommandID != 0)
            {
                 ReadTokenTA_DB();
            }

            // The MT token file is consulted only when UseMT is set. For INN X it is X.token in
            // AppManager.HomePath, and it is accepted only if it was created within the last 8
            // hours. A file created 9 hours ago fails the CreationTime >= now − 8h test, so only a
            // warning is sent and Token stays empty.
            if(string.IsNullOrEmpty(this.Token) && UseMT)
            {
                string tokenFile = OurInn + ".token";
                tokenFile = Path.Combine(AppManager.HomePath, tokenFile);
                if (File.Exists(tokenFile))
                {
                    FileInfo fi = new FileInfo(tokenFile);
                    if (fi.CreationTime >= DateTime.Now.AddHours(-8))
                    {
                        ReadTokenFromFile(tokenFile);
                    }
                    else
                    {
                        AppManager.SendMessage("Нужно создать новый токен МТ", GetDisplayName(), MessageLevel.Warning);
                    }
                }
                else
                {
                    AppManager.SendMessage("Нужно создать новый токен МТ", GetDisplayName(), MessageLevel.Warning);
                }
            }

            // The True API file (INN + ".tokenTA") is checked whatever UseMT is set to, with the
            // same 8-hour CreationTime rule.
            if (string.IsNullOrEmpty(this.TokenTA))
            {
                string tokenFileTA = OurInn + ".tokenTA";
                tokenFileTA = Path.Combine(AppManager.HomePath, tokenFileTA);
                if (File.Exists(tokenFileTA))
                {
                    FileInfo fi = new FileInfo(tokenFileTA);
                    if (fi.CreationTime >= DateTime.Now.AddHours(-8))
                    {
                        ReadTokenTAFromFile(tokenFileTA);
                    }
                    else
                    {
                        AppManager.SendMessage("Нужно создать новый токен True API", GetDisplayName(), MessageLevel.Warning);
                    }
                }
                else
                {
                    AppManager.SendMessage("Нужно создать новый токен True API", GetDisplayName(), MessageLevel.Warning);
                }
            }

            // Missing or stale tokens only produce warnings. The service is still reported as set
            // up, and CreateToken can obtain new tokens later.
            return true;
        }

        /// <summary>
        /// Тестирует конфигурацию
        /// </summary>
        /// <param name="appManager"> Менеджер приложения </param>
        /// <param name="config">template</param>
        /// <returns>Результаты тестирования</returns>
        public ConfigTestingResult[] TestConfig(GingerAppManager appManager, ConfigItem config)
        {
            // No checks are performed; every call returns an empty result array.
            return new ConfigTestingResult[0];
        }

        #endregion

        /// <summary>
        /// Показывает текст 
        /// </summary>
        /// <param name="txt">текст</param>
        public void ShowText(string txt)
        {
            // Shows plain text in a TextViewer dialog. It is used for raw responses, request logs
            // and document bodies.
            chznak.winforms.TextViewer tv = new winforms.TextViewer();
            tv.SetText(txt);
            AppManager.ShowVisualElement(tv, VisualElementLocation.Dialog);
        }

        /// <summary>
        /// Opens a property viewer dialog for a single CZObject under the given caption.
        /// </summary>
        public void ShowCZObjectProperties(CZObject obj, string caption)
        {
            chznak.winforms.CZObjectPropertiesViewer czo = new winforms.CZObjectPropertiesViewer();
            czo.Caption = caption;
            czo.SetExploredObject(obj);
            AppManager.VisualComponentsManager.Show(czo, VisualElementLocation.Dialog);
        }

        /// <summary>
        /// Возвращает массив результатов из ответа типа ["results"=>{}]
        /// </summary>
        /// <param name="json">json строка с полем results</param>
        /// <returns>массив обхектов JSON</returns>
        public JArray GetRequestJArray(string json)
        {
            // Expects a JSON object and returns its "results" value, or null after an error
            // message when the key is absent. A "results" value that is not an array makes the
            // explicit JArray cast throw.
            JObject jo = JObject.Parse(json);

            if (!jo.ContainsKey("results"))
            {
                AppManager.SendMessage("No result returns", GetDisplayName(), MessageLevel.Error);
                return null;
            }

            return (JArray)jo["results"];
        }

        /// <summary>
        /// Возвращает масств обхектов из массива типа [{"result"=>"{"var1" => "value"}"}]
        /// </summary>
        /// <param name="json">json строка  поелем result</param>
        /// <returns></returns>
        public string[] GetRequestJsonObjects(string json)
        {
            // Collects the string form of each element's "result" value and skips elements that
            // lack the key. The input must be a JSON array of objects, because the foreach casts
            // every element to JObject. Example: [{"result":{"a":1}},{"x":2}] yields one string,
            // the JSON text of {"a":1}.
            List<string> lst = new List<string>();
            JArray ja = JArray.Parse(json);

            foreach(JObject jo in ja)
            {
                if(jo.ContainsKey("result"))
                {
                    lst.Add(jo["result"].ToString());
                }
            }

            return lst.ToArray();
        }

        /// <summary>
        /// Возвращает массив обхектов из массива с заданным ключем
        /// </summary>
        /// <param name="json">Json строка</param>
        /// <param name="key">ключ</param>
        /// <returns>массиввнайденных строк по заданому ключу</returns>
        public string[] GetRequestJsonObjects(string json, string key)
        {
            // Same as the one-argument overload, but for any key name.
            List<string> lst = new List<string>();
            JArray ja = JArray.Parse(json);

            foreach (JObject jo in ja)
            {
                if (jo.ContainsKey(key))
                {
                    lst.Add(jo[key].ToString());
                }
            }

            return lst.ToArray();
        }


        /// <summary>
        /// Used by the True API code checks. For each object that holds key, it keeps that value's
        /// text and, when present, the errorKey value, so a per-code error stays attached to its
        /// result. Objects without key are dropped even if they carry an error.
        /// </summary>
        RequestData[] GetRequestJsonObjects(string json, string key, string errorKey)
        {
            List<RequestData> lst = new List<RequestData>();
            JArray ja = JArray.Parse(json);

            foreach (JObject jo in ja)
            {
                if (jo.ContainsKey(key))
                {
                    RequestData rd = new RequestData();
                    rd.KeyString = jo[key].ToString();
                    if (jo.ContainsKey(errorKey))
                    {
                        rd.ErrorString = jo[errorKey].ToString();
                    }

                    lst.Add(rd);
                    
                }
            }

            return lst.ToArray();
        }

        /// <summary>
        /// Создает строку в нотации json из одначного массива
        /// </summary>
        /// <param name="values">массив строка</param>
        /// <returns>Ргу json с массивом</returns>
        public string SerializeArray(string[] values)
        {
            // Produces JSON array text; for example, the strings a and b become ["a","b"].
            System.Web.Script.Serialization.JavaScriptSerializer ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            return ser.Serialize(values);
        }

        /// <summary>
        /// Настраивает параметры сервиса в параметрах приложения
        /// </summary>
        public void SetupService()
        {
            // Builds one editor per property marked UserProperty, seeded with the property's
            // current value, and shows them all in a single host dialog. Values are written back
            // by field name only when the dialog returns true; on cancel no property changes.
            ValueControllerSet vcSet = new ValueControllerSet(AppManager);
            var propInfos = ReflectionUtils.ExtractPropertiesByAttribute(GetType(), typeof(UserPropertyAttribute));
            foreach (var pi in propInfos)
            {
                ValueController control = new ValueController(AppManager.CreateDataField(pi));
				vcSet.Add(control);
                control.Value = pi.GetValue(this);
            }

            if (AppManager.ExecuteValueControllersDialog(vcSet, GetDisplayName(), string.Empty))
            {
                foreach (ValueController control in vcSet)
                {
                    ReflectionUtils.TrySetPropertyValue(this, control.Field.FieldName, control.Value);
                }
            }

            // If OurInn is still blank, the stored INN read through InputOurINN becomes the
            // working INN.
            if(string.IsNullOrWhiteSpace(OurInn))
            {
                OurInn = InputOurINN;
            }
        }

        /// <summary>
        /// Запись токена в файл
        /// </summary>
        /// <param name="fileName">файл в которыс сохраняется токен</param>
        /// <param name="token">токен</param>
        public void SaveTokenToFile(string fileName, string token)
        {
            // Writes the token as the whole file content, replacing any existing text.
            File.WriteAllText(fileName, token);
        }

        /// <summary>
        /// Загрузка токена из файла
        /// </summary>
        /// <param name="fileName">файл из которого читается токен</param>
        public void ReadTokenFromFile(string fileName)
        {
            // The whole file content becomes Token, without trimming.
            Token = File.ReadAllText(fileName);
        }

        /// <summary>
        /// Загрузка токена из файла для True Api
        /// </summary>
        /// <param name="fileName">файл из которого читается токен True Api</param>
        public void ReadTokenTAFromFile(string fileName)
        {
            TokenTA = File.ReadAllText(fileName);
        }

        /// <summary>
        /// запись токена в БД
        /// </summary>
        /// <param name="commandID">команда </param>
        /// <param name="token"></param>
        public void SaveTokenToDB(int commandID, string token)
        {
            // The save command receives the INN and the token under the keys INN and TOKEN. A
            // failed command is only reported, not thrown.
            GingerContext ctx = new GingerContext();
            ctx.Add("INN", OurInn);
            ctx.Add("TOKEN", token);
            if(!AppManager.ExecuteCommand(commandID, ctx))
            {
                AppManager.SendMessage("Не удалось сохранить токен в БД", GetDisplayName());
            }
        }
        /// <summary>
        /// Scriptable entry point. The chosen file's whole text is stored through
        /// SaveTokenTACommandID; TokenTA in memory is not changed.
        /// </summary>
        [ScriptableMethod("Открыть файл и загрузить его в бд как токен ТА")]
        public void SaveTokenTAFromFile()
        {
            string file;
            if (AppManager.SelectFile("ALl files|*.*",out file))
            {
                string token = File.ReadAllText(file);
                SaveTokenToDB(SaveTokenTACommandID, token);
            }
        }

        /// <summary>
        /// Читает токен из БД
        /// </summary>
        public void ReadTokenDB()
        {
            // Looks the command up by ID and runs it on that command's own data connector, passing
            // the INN. A missing command, or a null or DBNull result, leaves Token unchanged and
            // only sends a message.
            ConfigCommand cmd = AppManager.ConfigManager.Commands.Find(GetTokenCommandID);
            if(cmd == null)
            {
                AppManager.SendMessage("Не найдена команда считывания токена из БД", GetDisplayName(), MessageLevel.Error);
                return;
            }

            object data = AppManager.GetDataConnector(cmd.DataConnectorID).ExecuteScalar(cmd, new GingerContext("INN", OurInn));
            if(ValueUtils.IsNullOrDBNull(data))
            {
                AppManager.SendMessage("Токен MT отсутвует или просрочен", GetDisplayName(), MessageLevel.Warning);
                return;
            }

            Token = data.ToString();
            AppManager.SendMessage("Токен MT успешно прочитан из БД", GetDisplayName());
        }

        /// <summary>
        /// Читает токен из БД
        /// </summary>
        public void ReadTokenTA_DB()
        {
            // True API counterpart of ReadTokenDB. It runs GetTokenTACommandID through AppManager
            // with the INN; a null or DBNull result leaves TokenTA unchanged.
            object data = AppManager.ExecuteScalar(GetTokenTACommandID, new GingerContext("INN",OurInn));
            if (ValueUtils.IsNullOrDBNull(data))
            {
                AppManager.SendMessage("Токен True API отсутвует или просрочен", GetDisplayName(), MessageLevel.Warning);
                return;
            }

            TokenTA = data.ToString();
            AppManager.SendMessage("Токен True API успешно прочитан из БД", GetDisplayName());
        }

        /// <summary>
        /// Читает токен из файла
        /// </summary>
        public void ReadTokenFileDialog()
        {
            // Manual alternative for the MT token. The chosen text file replaces Token in memory
            // only; nothing is written to the database or the home folder.
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Text files|*.txt";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    ReadTokenFromFile(dlg.FileName);
                    MessageBox.Show("Токен загружен");
                }
            }
        }

        /// <summary>
        /// Сохраняет токкен в файл
        /// </summary>
        public void SaveTokenFileDialog()
        {
            // Saves the current MT Token to a .txt file chosen by the user.
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Text files|*.txt";
                dlg.DefaultExt = ".txt";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    SaveTokenToFile(dlg.FileName, Token);
                }
            }
        }

        /// <summary>
        /// Созадет новый токен
        /// </summary>
        public void CreateToken()
        {
            // A blank INN stops token creation before any certificate is chosen, because token
            // files and database rows are keyed by the INN.
            if(string.IsNullOrWhiteSpace(OurInn))
            {
                AppManager.SendMessage("Не задан ИНН", GetDisplayName(), MessageLevel.Error);
                return;
            }

            

            // One signer with one selected certificate serves both token requests. If
            // SetSelectedSerificate returns false, nothing is requested.
            CZSigner signer = new CZSigner();

            if(!signer.SetSelectedSerificate())
            {
                return;
            }

            // The MT token is created only when UseMT is set. The True API token is always
            // created, after the MT attempt whatever its outcome.
            if (UseMT)
            {
                CreateTokenMT(signer);
            }

            CreateTokenTrueApi(signer);
        }


        public void CreateTokenMT(CZSigner signer)
        {
            // Token is cleared first, so any failure below leaves the service with no MT token
            // rather than the old one.
            Token = string.Empty;

            CZTokenQueryData ctqd = null;
            CZTokenAnswereData ctad = null;

            // Challenge-response flow: fetch data from StendUrl + /auth/cert/key, sign its Data
            // with the selected certificate, post the signed object to /auth/cert/, and take Token
            // from the answer. Exceptions from QueryToken and ReturnToken are not caught here and
            // reach the caller.
            ctqd = QueryToken(StendUrl, "/auth/cert/key");
            if (ctqd == null)
            {
                AppManager.SendMessage("Запрос не выполнен", "ГИС МТ", MessageLevel.Error);
                return;
            }

            try
            {
                // The signed value replaces Data in the same object, which ReturnToken then
                // serializes as the request body.
                ctqd.Data = signer.SignBySelectedSerificate(ctqd.Data);
            }
            catch (Exception ex)
            {
                AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                return;
            }

            ctad = ReturnToken(StendUrl, "/auth/cert/", ctqd);

            if (ctad == null)
            {
                AppManager.SendMessage("Ответ не получен", "ГИС МТ", MessageLevel.Error);
                return;
            }

            this.Token = ctad.Token;
            if(string.IsNullOrEmpty(this.Token))
            {
                AppManager.SendMessage("Ответ не содержит токен! Повторите или используйте альтернативный способ.", "ГИС МТ", MessageLevel.Error);
                            return;
            }

            // The token file is INN + ".token" in the home folder. SetAppManager judges freshness
            // by CreationTime, and overwriting an existing file would keep its old creation time,
            // so the file is deleted before it is written.
            string filePath = this.OurInn + ".token";
            filePath = Path.Combine(AppManager.HomePath, filePath);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            SaveTokenToFile(filePath, Token);

            // The database copy is written only when a save command is configured; the file copy
            // is always written.
            if (SaveTokenCommandID != 0)
            {
                SaveTokenToDB(SaveTokenCommandID, Token);
            }
            // The reported expiry is simply now plus 8 hours, the same window SetAppManager
            // applies to the token file. The answer object is not consulted for it.
            DateTime dt = DateTime.Now.AddHours(8);
            string stx = "Новый токен MT успешнр создан и записан в домашнюю папку для " + GetDisplayName() + ". Срок действия истекает " + dt.ToLongTimeString();
            AppManager.SendMessage(stx, "ГИС МТ");
            
        }

        /// <summary>
        /// Same flow as CreateTokenMT, but against TrueAPIStend with /auth/key and
        /// /auth/simpleSignIn. The result is stored in TokenTA, in INN + ".tokenTA" and through
        /// SaveTokenTACommandID.
        /// </summary>
        public void CreateTokenTrueApi(CZSigner signer)
        {
            TokenTA = string.Empty;
            CZTokenQueryData ctqdTA = null;
            CZTokenAnswereData ctadTA = null;
            ctqdTA = QueryToken(TrueAPIStend, "/auth/key");
            if (ctqdTA == null)
            {
                AppManager.SendMessage("Запрос не выполнен", "True API", MessageLevel.Error);
                return;
            }

            try
            {
                ctqdTA.Data = signer.SignBySelectedSerificate(ctqdTA.Data);
            }
            catch (Exception ex)
            {
                AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                return;
            }

            ctadTA = ReturnToken(TrueAPIStend, "/auth/simpleSignIn", ctqdTA);

            if (ctadTA == null)
            {
                AppManager.SendMessage("Ответ не получен", "True API", MessageLevel.Error);
                return;
            }

            this.TokenTA = ctadTA.Token;
            if (string.IsNullOrEmpty(this.TokenTA))
            {
                AppManager.SendMessage("Ответ не содержит токен! Повторите или используйте альтернативный способ.", "True API", MessageLevel.Error);
                return;
            }

            string filePath = this.OurInn + ".tokenTA";
            filePath = Path.Combine(AppManager.HomePath, filePath);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            SaveTokenToFile(filePath, TokenTA);

            if (SaveTokenTACommandID != 0)
            {
                SaveTokenToDB(SaveTokenTACommandID, TokenTA);
            }
            DateTime dt = DateTime.Now.AddHours(8);
            string stx = "Новый токен TrueApi успешнр создан и записан в домашнюю папку для " + GetDisplayName() + ". Срок действия истекает " + dt.ToLongTimeString();
            AppManager.SendMessage(stx, "True API");
                            
        }

        /// <summary>
        /// Sent as the pg parameter of True API requests. ToString() gives the enum member name, so
        /// perfumery is sent as pg=perfumery.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Товарная группа")]
        [PropertyDescription("Товарная группа (для запросов к TrueAPI)")]
        [PropertyDefaultValue(CZProductGroups.perfumery)]
        public CZProductGroups ProductGroup { get; set; } = CZProductGroups.perfumery;

        /// <summary>
        /// Used as the limit parameter of GetInputDocumentsTA. The MT listings use a fixed limit of
        /// 1000 instead.
        /// </summary>
        [Configurable]
        [PropertyDefaultValue(300)]
        [PropertyDisplayName("Макс. вход. документов")]
        [PropertyDescription("Количество входящих документов в запросе")]
        [UserProperty(true)]
        public int IncomeDocumentsQueryCount { get; set; } = 300;

        [Configurable]
        [PropertyDefaultValue(300)]
        [PropertyDisplayName("Макс. исход. документов")]
        [PropertyDescription("Количество исходящих документов в запросе")]
        [UserProperty(true)]
        public int OutgoDocumentsQueryCount { get; set; } = 300;

        /// <summary>
        /// GetOutputDocuments, GetInputDocuments and GetDocumentBody choose the MT or the True API
        /// implementation from UseMT at the moment of the call.
        /// </summary>
        public bool GetOutputDocuments(List<CZDoc> list)
        {
            return UseMT? GetOutputDocumentsMT(list) : GetOutputDocumentsTA(list);
        }

        public bool GetInputDocuments(List<CZDoc> list)
        {
            return UseMT? GetInputDocumentsMT(list): GetInputDocumentsTA(list);
        }

        public string GetDocumentBody(string docNum)
        {
            return UseMT ? GetDocumentBodyMT(docNum) : GetDocumentBodyTA(docNum);
        }

        /// <summary>
        /// Заполняет информацию о товаре в сервисе Нкаталог
        /// </summary>
        /// <param name="gtin">gtin</param>
        /// <param name="json">ответ на запрос</param>
        /// <returns>true при успехе</returns>
        public bool FeedProductGtin(string gtin, out string json)
        {
            // Queries the catalog server at NkatalogUrl with the MT Token. For gtin G the request
            // is /v3/feed-product?gtin=G. On failure the error is sent as a message and json is
            // empty.
            const string cmd = "/v3/feed-product";
            string flt = "gtin=" + gtin;
            string err;
            bool res = CZQueryExecute(Token, NkatalogUrl, cmd, flt, out json, out err);
            if (!res)
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
            }

            return res;
        }

        public void GetNatCatalogInfoInText()
        {
            string cis;
            if(InputCode(out cis))
            {
                // ExtractGTIN returns an empty string for input that is not shaped like a code;
                // the request then goes out with an empty gtin.
                string gtin = ExtractGTIN(cis);
                string json;
                if(FeedProductGtin(gtin, out json))
                {
                    chznak.winforms.TextViewer tw = new winforms.TextViewer();
                    tw.SetText(json);
                    AppManager.VisualComponentsManager.Show(tw);
                }
            }
        }

        /// <summary>
        /// Запрос вывода TrueAPI
        /// </summary>
        /// <param name="codes">Список кодов для вывода</param>
        /// <returns>Список объектов-ответов</returns>
        public CZCisInfo[] GetCisInfos(string[] codes)
        {
            // Builds the POST body as a JSON string array. Each code is trimmed, cut at the group
            // separator by ExtractCIS and quote-escaped. Example: codes " A " and "B" give
            // ["A","B"]; an empty array gives [].
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            for (int i = 0; i < codes.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(",");
                }

                string x = ExtractCIS(codes[i].Trim());

                sb.Append("\"");
                sb.Append(NormJSON(x));
                sb.Append("\"");

            }
            sb.Append("]");

            string data = sb.ToString();
            string result, error;

            // The configured ProductGroup is sent as "pg".
            if (CPostQueryExecute(TokenTA, TrueAPIStend, "/cises/short/list", "pg=" + ProductGroup.ToString(), data, out result, out error))
            {
                // Each "result" object becomes a CZCisInfo, with the element's errorMessage (if
                // any) copied next to it.
                RequestData[] lst = GetRequestJsonObjects(result, "result", "errorMessage");
                List<CZCisInfo> lres = new List<CZCisInfo>();
                foreach (RequestData s in lst)
                {
                    CZCisInfo cisInfo = new CZCisInfo();
                    cisInfo.ParseJsonObject(s.KeyString);
                    cisInfo.errorMessage = s.ErrorString;
                    lres.Add(cisInfo);
                }

                return lres.ToArray();
            }
            else
            {
                // On failure with no response body, null is returned and the sent payload is added
                // to the warning. With an error body, the body is still parsed into results, so
                // per-code errors reach the caller.
                if (string.IsNullOrWhiteSpace(result))
                {
                    AppManager.SendMessage(error + " Данные в запросе: " + data, GetDisplayName(), MessageLevel.Warning);
                    return null;
                }
                else
                {
                    AppManager.SendMessage(error, GetDisplayName(), MessageLevel.Warning);
                    RequestData[] lst = GetRequestJsonObjects(result, "result", "errorMessage");
                    List<CZCisInfo> lres = new List<CZCisInfo>();
                    foreach (RequestData s in lst)
                    {
                        CZCisInfo cisInfo = new CZCisInfo();
                        cisInfo.ParseJsonObject(s.KeyString);
                        cisInfo.errorMessage = s.ErrorString;
                        lres.Add(cisInfo);
                    }

                    return lres.ToArray();
                }  
            }
        }

        /// <summary>
        /// Запрос вывода TrueAPI
        /// </summary>
        /// <param name="codes">Список кодов для вывода</param>
        /// <returns>Список объектов-ответов</returns>
        public CZCisInfoProduct[] GetCisInfoProducts(string[] codes)
        {
            // Same body construction as GetCisInfos, posted to /cises/info. Each element's
            // "cisInfo" object is parsed into a CZCisInfoProduct. Any failure, with or without an
            // error body, returns null after a warning.
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
			for (int i = 0; i< codes.Length; i++)
            {
                if(i > 0)
                {
                    sb.Append(",");
                }

                string x = ExtractCIS(codes[i].Trim());

                sb.Append("\"");
                sb.Append(NormJSON(x));
                sb.Append("\"");

            }
            sb.Append("]");

            string data = sb.ToString();
            string result, error;

            if(CPostQueryExecute(TokenTA, TrueAPIStend, "/cises/info", "pg=" + ProductGroup.ToString(), data, out result, out error))
            {
                RequestData[] lst = GetRequestJsonObjects(result, "cisInfo", "errorMessage");
                List<CZCisInfoProduct> lres = new List<CZCisInfoProduct>();
                foreach(RequestData s in lst)
                {
                    CZCisInfoProduct cisInfo = new CZCisInfoProduct();
                    cisInfo.ParseJsonObject(s.KeyString);
                    cisInfo.errorMessage = s.ErrorString;
                    lres.Add(cisInfo);
                }

                return lres.ToArray();
            }
            else
            {
                AppManager.SendMessage(error, GetDisplayName(), MessageLevel.Warning);
                return null;
            }
        }

        /// <summary>
        /// Запрос вывода TrueAPI для отладки
        /// </summary>
        /// <param name="codes">Список кодов для вывода</param>
        public void GetCisTestQuery(string[] codes)
        {
            // Debug aid. It sends the same body to /cises/short/list and to /cises/info through
            // the logging POST overload, and shows both request and response logs in one text
            // window separated by a dashed line.
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            for (int i = 0; i < codes.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(",");
                }
                
                string x = ExtractCIS(codes[i].Trim());

                sb.Append("\"");
                sb.Append(NormJSON(x));
                sb.Append("\"");

            }
            sb.Append("]");

            string data = sb.ToString();

            StringBuilder su = new StringBuilder();
            su.Append(CPostQueryExecute(TokenTA, TrueAPIStend, "/cises/short/list", "pg=" + ProductGroup.ToString(), data));
            su.Append("\r\n");
            su.Append("---------------------------");
            su.Append("\r\n");
            su.Append(CPostQueryExecute(TokenTA, TrueAPIStend, "/cises/info", "pg=" + ProductGroup.ToString(), data));

            ShowText(su.ToString());

        }

        /// <summary>
        /// Linear search by exact, case-sensitive CIS equality. With duplicate CIS values only the
        /// first item is returned.
        /// </summary>
        CZCisCheckItem FindCheckItemInArray(CZCisCheckItem[] checkItems, string cis)
        {
            foreach(CZCisCheckItem c in checkItems)
            {
                if(c.CIS.Equals(cis))
                {
                    return c;
                }
            }

            return null;
        }

        /// <summary>
        /// Sends codes in batches of at most 999. A batch is flushed when it reaches 999 items or
        /// at the last item. For 2000 items, requests go out after items 999, 1998 and 2000, with
        /// sizes 999, 999 and 2. An empty array sends nothing. Results are matched back by
        /// requestedCis and stored in InfoProduct; a failed batch leaves its items untouched.
        /// </summary>
        public void CheckCisInfoProduct(CZCisCheckItem[] checkItems)
        {
            List<string> lst = new List<string>(checkItems.Length);
            int count = 0;
            for(int i = 0; i < checkItems.Length; i++)
            {
                lst.Add(checkItems[i].CIS);
                count++;
                if(count == 999 || i == checkItems.Length - 1)
                {
                    CZCisInfoProduct[] infos = GetCisInfoProducts(lst.ToArray());
                    if(infos != null)
                    {
                        foreach(CZCisInfoProduct cip in infos)
                        {
                            // Results with no matching item are ignored.
                            CZCisCheckItem citm = FindCheckItemInArray(checkItems, cip.requestedCis);
                            if(citm != null)
                            {
                                citm.InfoProduct = cip;
                            }
                        }
                    }

                    lst.Clear();
                    count = 0;
                }
            }

            
        }

        /// <summary>
        /// Same batching as CheckCisInfoProduct, but through GetCisInfos, storing each match in
        /// Info.
        /// </summary>
        public void CheckCisInfo(CZCisCheckItem[] checkItems)
        {
            List<string> lst = new List<string>(checkItems.Length);
            int count = 0;
            for (int i = 0; i < checkItems.Length; i++)
            {
                lst.Add(checkItems[i].CIS);
                count++;
                if (count == 999 || i == checkItems.Length - 1)
                {
                    CZCisInfo[] infos = GetCisInfos(lst.ToArray());
                    if (infos != null)
                    {
                        foreach (CZCisInfo cip in infos)
                        {
                            CZCisCheckItem citm = FindCheckItemInArray(checkItems, cip.requestedCis);
                            if (citm != null)
                            {
                                citm.Info = cip;
                            }
                        }
                    }

                    lst.Clear();
                    count = 0;
                }
            }
        }



        string FormatDateToRecipQuert(DateTime val)
        {
            // Formats the value with the invariant culture as yyyy-MM-ddTHH:mm:ss, percent-encodes
            // the colons as %3A and appends the literal text .000Z. No time zone conversion is
            // done.
            return val.ToString("yyyy-MM-ddTHH:mm:ss", DateTimeFormatInfo.InvariantInfo).Replace(":","%3A") + ".000Z";
        }


        public CZReceipt[] GetReceipts(DateTime begin, DateTime end)
        {
            string st1 = FormatDateToRecipQuert(begin);
            string st2 = FormatDateToRecipQuert(end);

            // Asks for up to 9999 receipts in the range for the configured product group. On
            // success the response must be a JSON array of objects; on failure the error is shown
            // in a message box and an empty array is returned.
            string flt = "dateFrom=" + st1 + "&dateTo=" + st2 + "&limit=9999&pg=" + ProductGroup.ToString();

            string json, err;
            if(CZQueryExecute(TokenTA, TrueAPIStend, "/receipt/listV2", flt, out json, out err))
            {
                JArray jc = JArray.Parse(json);
                List<CZReceipt> lst = new List<CZReceipt>();
                foreach(JToken jt in jc)
                {
                    CZReceipt czr = new CZReceipt();
                    czr.ParseJsonObject((JObject)jt);
                    lst.Add(czr);
                }

                return lst.ToArray();
            }
            else
            {
                MessageBox.Show(err);
                return new CZReceipt[0];
            }
        }

        /// <summary>
        /// ident is inserted into the path as is. On failure a message box shows the error and null
        /// is returned.
        /// </summary>
        public CZReceiptInfo GetReceiptInfo(string ident)
        {
            string cmd = "/receipt/" + ident + "/info";

            string json, err;
            if(CZQueryExecute(TokenTA, TrueAPIStend, cmd, "", out json, out err))
            {
                JObject jb = JObject.Parse(json);
                CZReceiptInfo czr = new CZReceiptInfo();
                czr.ParseJsonObject(jb);
                return czr;
            }
            else
            {
                MessageBox.Show(err);
                return null;
            }
        }

        /// <summary>
        /// Prompts for a code and shows its /cises/info result. The raw input is passed on, and
        /// GetCisInfoProducts trims it and cuts it at the separator.
        /// </summary>
        public void ViewCISInfoText()
        {
            string str;
            if (!InputCode(out str))
            {
                return;
            }

            ViewCISInfo(str);
        }

        public void ViewCISInfoDialog()
        {
            string str;
            if(InputCode(out str))
            {
                ViewCISInfo(str);
            }
        }

        /// <summary>
        /// Null means the request failed and a warning was already sent. An empty array shows "No
        /// results"; otherwise only the first result is shown.
        /// </summary>
        public void ViewCISInfo(string code)
        {
            CZCisInfoProduct[] h = GetCisInfoProducts(new string[] { code });
            if (h == null)
            {
                return;
            }

            if (h.Length == 0)
            {
                MessageBox.Show("No results");
                return;
            }

            ShowCZObjectProperties(h[0], h[0].GetDisplayName());
        }

        public void ViewCZObject(CZObject obj)
        {
            ShowCZObjectProperties(obj, obj.GetDisplayName());
        }

        /// <summary>
        /// Shows several objects in one property-viewer dialog.
        /// </summary>
        public void ViewCZObjects(CZObject[] objs, string caption)
        {
            chznak.winforms.CZObjectPropertiesViewer czo = new winforms.CZObjectPropertiesViewer();
            czo.Caption = caption;
            czo.SetCZObjects(objs);
            AppManager.VisualComponentsManager.Show(czo, VisualElementLocation.Dialog);
        }

        public void ViewReceipts()
        {
            // The range runs from 30 days before now to 1 day after now, so receipts from the
            // current day fall inside it.
            DateTime dtb = DateTime.Now.AddDays(-30);
            DateTime dte = DateTime.Now.AddDays(1);

            CZReceipt[] receipts = GetReceipts(dtb, dte);

            chznak.winforms.CZObjectListViewer czow = new winforms.CZObjectListViewer();
            czow.SetObjects(receipts);
            czow.Caption = "Чеки " + dtb.ToShortDateString() + "-" + dte.ToShortDateString();
            AppManager.VisualComponentsManager.Show(czow, VisualElementLocation.Dialog);
            // Selecting a receipt in the list loads its details through Browser_SelectionMade1.
            czow.SelectionMade += Browser_SelectionMade1;
        }

        /// <summary>
        /// The sender is the receipt list viewer. The selected receipt's did is used as the
        /// identifier passed to GetReceiptInfo.
        /// </summary>
        private void Browser_SelectionMade1(object sender, EventArgs e)
        {
            CZReceipt czr = (sender as chznak.winforms.CZObjectListViewer).GetSelectedObject() as CZReceipt;
            CZReceiptInfo czri = GetReceiptInfo(czr.did);
            ShowCZObjectProperties(czri, "Чек");
        }

        /// <summary>
        /// Incoming documents from the True API v4 stand, with our INN as receiverInn. The
        /// "results" array of the response object is deserialized into CZDoc. The list is cleared
        /// only after a successful request, so on failure it keeps its old content.
        /// </summary>
        public bool GetInputDocumentsTA(List<CZDoc> list)
        {
            string fltTemplate = "pg={0}&receiverInn={1}&limit={2}&order=DESC";
            string cmd = "/doc/list";


            // Example: group perfumery, INN X and count 300 give
            // pg=perfumery&receiverInn=X&limit=300&order=DESC.
            string flt = string.Format(fltTemplate, ProductGroup.ToString(),  OurInn, IncomeDocumentsQueryCount);

            string json, err;
            if (!CZQueryExecute(TokenTA, TrueAPIStendV4, cmd, flt, out json, out err))
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                return false;
            }

            IList<CZDoc> docs = ((JArray)JObject.Parse(json)["results"]).ToObject<IList<CZDoc>>();
            list.Clear();
            list.AddRange(docs.ToArray());
            foreach (CZDoc doc in list)
            {
                doc.SetServiceID(this.ConfigID);
            }
            return true;
        }

        /// <summary>
        /// Outgoing counterpart: our INN goes in senderInn and OutgoDocumentsQueryCount is the
        /// limit.
        /// </summary>
        public bool GetOutputDocumentsTA(List<CZDoc> list)
        {
            string fltTemplate = "pg={0}&senderInn={1}&limit={2}&order=DESC";
            string cmd = "/doc/list";

         
            string flt = string.Format(fltTemplate, ProductGroup.ToString(), OurInn, OutgoDocumentsQueryCount);

            string json, err;
            if (!CZQueryExecute(TokenTA, TrueAPIStendV4, cmd, flt, out json, out err))
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                return false;
            }

            IList<CZDoc> docs = ((JArray)JObject.Parse(json)["results"]).ToObject<IList<CZDoc>>();
            list.Clear();
            list.AddRange(docs.ToArray());
            foreach (CZDoc doc in list)
            {
                doc.SetServiceID(this.ConfigID);
            }

            return true;
        }

        /// <summary>
        /// Requests /doc/{number}/info with content=true and body=false. The response is expected
        /// to be a JSON array. Only the JSON text of its first element is returned, and an empty
        /// array gives an empty string.
        /// </summary>
        public string GetDocumentBodyTA(string docNum)
        {
            string cmdTemplate = "/doc/{0}/info";

            string cmd = string.Format(cmdTemplate, docNum);

            string flt = string.Format("pg={0}&body=false&content=true", ProductGroup.ToString());

            string json, err;
            if (!CZQueryExecute(TokenTA, TrueAPIStendV4, cmd, flt, out json, out err))
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                // On failure the error text is returned in place of JSON; GetDocumentContent then
                // returns an empty string.
                return err;
            }

            JArray jar = JArray.Parse(json);
            if (jar.Count == 0)
            {
                return string.Empty;
            }

            json = jar[0].ToString();

            return json;
        }

        /// <summary>
        /// Unfiltered MT document listing with the MT Token. It follows the same clearing and
        /// ConfigID tagging rules as the True API lists.
        /// </summary>
        public bool GetDocuments(List<CZDoc> list)
        {
            const string cmd = "/facade/doc/listV2";
            string flt = string.Empty;

            string json, err;
            if(!CZQueryExecute(Token, StendAdress, cmd, flt, out json, out err))
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                return false;
            }

            IList<CZDoc> docs = ((JArray)JObject.Parse(json)["results"]).ToObject<IList<CZDoc>>();
            list.Clear();
            list.AddRange(docs.ToArray());
            foreach (CZDoc doc in list)
            {
                doc.SetServiceID(this.ConfigID);
            }
            return true;
        }

        /// <summary>
        /// MT listing of incoming documents (inputFormat=true), limited to 1000 entries in
        /// descending order.
        /// </summary>
        public bool GetInputDocumentsMT(List<CZDoc> list)
        {
            const string cmd = "/facade/doc/listV2";
            const string flt = "inputFormat=true&limit=1000&order=DESC&orderColumn = receivedAt";

            string json, err;
            if (!CZQueryExecute(Token, StendAdress, cmd, flt, out json, out err))
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                return false;
            }

            IList<CZDoc> docs = ((JArray)JObject.Parse(json)["results"]).ToObject<IList<CZDoc>>();
            list.Clear();
            list.AddRange(docs.ToArray());
            foreach(CZDoc doc in list)
            {
                doc.SetServiceID(this.ConfigID);
            }
            return true;
        }

        /// <summary>
        /// inputFormat=false selects outgoing documents; otherwise this is the same as
        /// GetInputDocumentsMT.
        /// </summary>
        public bool GetOutputDocumentsMT(List<CZDoc> list)
        {
            const string cmd = "/facade/doc/listV2";
            const string flt = "inputFormat=false&limit=1000&order=DESC&orderColumn = receivedAt";

            string json, err;
            if (!CZQueryExecute(Token, StendAdress, cmd, flt, out json, out err))
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                return false;
            }

            IList<CZDoc> docs = ((JArray)JObject.Parse(json)["results"]).ToObject<IList<CZDoc>>();
            list.Clear();
            list.AddRange(docs.ToArray());
            foreach (CZDoc doc in list)
            {
                doc.SetServiceID(this.ConfigID);
            }
            return true;
        }

        /// <summary>
        /// lst is cleared before the request, so on any failure the caller gets an empty list.
        /// Products come from the "results" array of /facade/doc/{number}/products.
        /// </summary>
        public bool GetDocumentItems(CZDoc doc, List<CZProduct> lst)
        {
            lst.Clear();
            const string cmdTemplate = "/facade/doc/{0}/products";
            string cmd = string.Format(cmdTemplate, doc.number);
            string json, err;
            if(!CZQueryExecute(Token, StendAdress, cmd, string.Empty, out json, out err))
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                return false;
            }

            JObject droot = JObject.Parse(json);

            if(!droot.ContainsKey("results"))
            {
                AppManager.SendMessage("No result returns", GetDisplayName(), MessageLevel.Error);
                return false;
            }

            IList<CZProduct> its = ((JArray)droot["results"]).ToObject<IList<CZProduct>>();
            lst.AddRange(its.ToArray());

            return true;
        }

        /// <summary>
        /// Same request as GetDocumentItems, typed as CZProductCoumpaund. When "results" is
        /// missing, the request path and the raw response are also shown in a text window.
        /// </summary>
        public bool FillDocumentItems(string docNum, List<CZProductCoumpaund> lst)
        {
            lst.Clear();
            const string cmdTemplate = "/facade/doc/{0}/products";
            string cmd = string.Format(cmdTemplate, docNum);
            string json, err;
            if (!CZQueryExecute(Token, StendAdress, cmd, string.Empty, out json, out err))
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                return false;
            }

            JObject droot = JObject.Parse(json);

            if (!droot.ContainsKey("results"))
            {
                AppManager.SendMessage("No result returns", GetDisplayName(), MessageLevel.Error);
                StringBuilder sb = new StringBuilder();
                sb.Append("Запрос: \r\n");
                sb.Append(cmd);
                sb.Append("\r\n");
                sb.Append("\r\n Ответ: \r\n");
                sb.Append(json);
                ShowText(sb.ToString());
                return false;
            }

            IList<CZProductCoumpaund> its = ((JArray)droot["results"]).ToObject<IList<CZProductCoumpaund>>();
            lst.AddRange(its.ToArray());

            return true;
        }

        public bool FillDocumentItems(CZDoc doc, List<CZProductCoumpaund> lst)
        {
            return FillDocumentItems(doc.number, lst);
        }

        /// <summary>
        /// Returns the raw MT body text, or the error message on failure. GetDocumentContent parses
        /// it as a JSON object.
        /// </summary>
        public string GetDocumentBodyMT(string docNum)
        {
            const string cmdTemplate = "/facade/doc/{0}/body";

            string cmd = string.Format(cmdTemplate, docNum);

            string json, err;
            if (!CZQueryExecute(Token, StendAdress, cmd, string.Empty, out json, out err))
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                return err;
            }

            return json;
        }

        /// <summary>
        /// Loads the document content as XML and collects the text of every ki element at any depth
        /// into a new ShipmentDocument, adding each with 0 as the second argument. Empty content
        /// gives null; content that is not XML makes LoadXml throw.
        /// </summary>
        public ShipmentDocument LoadShipmentDocumentXML(string docNum)
        {
            string xml = GetDocumentContent(docNum);
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xml);

            XmlNodeList lst = xd.DocumentElement.SelectNodes("//ki");

            ShipmentDocument sdoc = new ShipmentDocument();
            
            foreach (XmlNode n in lst)
            {
                sdoc.AddCode(n.InnerText, 0);
            }

            return sdoc;
        }

        /// <summary>
        /// Parses the content through CZDocLoader.LoadUpdXMLDocument. The result is marked incoming
        /// when its receiver INN equals OurInn by ordinal string equality.
        /// </summary>
        public ShipmentDocument LoadShipmentDocumentUpd(CZDoc doc)
        {
            string xml = GetDocumentContent(doc.number);
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xml);

            ShipmentDocument sdoc = CZDocLoader.LoadUpdXMLDocument(xd);
            if (sdoc.trade_participant_inn_receiver == OurInn)
            {
                sdoc.SetIncoming();
            }

            return sdoc;
        }

        /// <summary>
        /// Chooses the save filter from the document type and asks for a path before downloading.
        /// The content is written in code page 1251, and then the folder containing the file is
        /// opened. Empty content writes nothing.
        /// </summary>
        public void SaveDocumentContent(CZDoc doc)
        {
            string filter = "Any files|*.*";
            string defext = string.Empty;
            Encoding encoding = Encoding.GetEncoding(1251);

            if(doc.type == "LP_SHIP_GOODS_XML")
            {
                filter = "Передаточный файл честного знака (xml)|*.xml";
                defext = ".xml";
            }
            else if (doc.type == "UNIVERSAL_TRANSFER_DOCUMENT")
            {
                filter = "Универсальный передаточный документ (xml)|*.xml";
                defext = ".xml";
            }

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = filter;
                dlg.DefaultExt = defext;
                if(dlg.ShowDialog() == DialogResult.OK)
                {
                    string content = GetDocumentContent(doc.number);
                    if (string.IsNullOrEmpty(content))
                    {
                        return;
                    }
                    File.WriteAllText(dlg.FileName, content, encoding);
                    GingerCore.ShellUtils.OpenFile(Path.GetDirectoryName(dlg.FileName));
                }
            }
        }

        /// <summary>
        /// Extracts the "content" field from the body for either API. A body without that field
        /// gives an empty string. Only JsonReaderException is swallowed; other exceptions
        /// propagate.
        /// </summary>
        public string GetDocumentContent(string docNum)
        {
            try
            {
                if (UseMT)
                {
                    // The body is parsed as a JSON object. A failed request or an empty result yields
                    // an empty string, which makes both loaders return null.
                    JObject jo = JObject.Parse(GetDocumentBodyMT(docNum));

                    if (jo.ContainsKey("content"))
                    {
                        return jo["content"].ToString();
                    }

                }
                else
                {
                    JObject jo = JObject.Parse(GetDocumentBodyTA(docNum));

                    if (jo.ContainsKey("content"))
                    {
                        return jo["content"].ToString();
                    }
                }
            }
            catch (JsonReaderException)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Shows an LP_SHIP_GOODS_XML document in the shipment editor and sets shipment_id to the
        /// document number.
        /// </summary>
        public void ViewAsDocumentShipment(CZDoc doc)
        {
            ShipmentDocument sdoc = LoadShipmentDocumentXML(doc.number);
            if (sdoc == null)
            {
                AppManager.SendMessage("Document not loaded", GetDisplayName(), MessageLevel.Error);
                return;
            }
            sdoc.shipment_id = doc.number;
            ShowShipmentDocument(sdoc);
        }

        public void ViewUpdAsDocumentShipment(CZDoc doc)
        {
           

            ShipmentDocument sdoc = LoadShipmentDocumentUpd(doc);
            if (sdoc == null)
            {
                AppManager.SendMessage("Document not loaded", GetDisplayName(), MessageLevel.Error);
                return;
            }

            ShowShipmentDocument(sdoc);
        }

        /// <summary>
        /// Dispatches on doc.type. The two known XML types open in the shipment editor; any other
        /// type shows its content as plain text, which is empty when unavailable.
        /// </summary>
        public void ViewDocumentBody(CZDoc doc)
        {
            if (doc.type == "LP_SHIP_GOODS_XML")
            {
                ViewAsDocumentShipment(doc);
                return;
            }
            else if (doc.type == "UNIVERSAL_TRANSFER_DOCUMENT")
            {
                ViewUpdAsDocumentShipment(doc);
                return;
            }

            string body = GetDocumentContent(doc.number);

            ShowText(body);
        }

        /// <summary>
        /// Returns the raw JSON of the MT products listing, or an empty string after an error
        /// message.
        /// </summary>
        public string GetDocumentJson(CZDoc doc)
        {
            const string cmdTemplate = "/facade/doc/{0}/products";
            string cmd = string.Format(cmdTemplate, doc.number);
            string json, err;
            if (!CZQueryExecute(Token, StendAdress, cmd, string.Empty, out json, out err))
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                return string.Empty;
            }

            return json;
        }

        /// <summary>
        /// Reads a document's codes from StendV4Adress and removes duplicates, keeping the order of
        /// first occurrence: ["a","b","a"] gives ["a","b"]. A failed request returns an empty
        /// array.
        /// </summary>
        public string[] GetDocumentCIS(CZDoc doc)
        {
            const string cmdTemplate = "/facade/cis/docNum/{0}";
            string cmd = string.Format(cmdTemplate, doc.number);
            string json, err;
            if (!CZQueryExecute(Token, StendV4Adress, cmd, string.Empty, out json, out err))
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                return new string[0];
            }

            JArray ja = JArray.Parse(json);

            string[] res = new string[ja.Count];
            for (int i =0; i < ja.Count; i++)
            {
                res[i] = ja[i].ToString();
            }

            List<string> lres = new List<string>();

            for(int i = 0; i < res.Length; i++)
            {
                if(!lres.Contains(res[i]))
                {
                    lres.Add(res[i]);
                }
            }

            return lres.ToArray();
        }

        /// <summary>
        /// Unlike the CZDoc overload, this one queries StendAdress and keeps duplicates.
        /// </summary>
        public string[] GetDocumentCIS(string docNumber)
        {
            const string cmdTemplate = "/facade/cis/docNum/{0}";
            string cmd = string.Format(cmdTemplate, docNumber);
            string json, err;
            if (!CZQueryExecute(Token, StendAdress, cmd, string.Empty, out json, out err))
            {
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                return new string[0];
            }

            JArray ja = JArray.Parse(json);

            string[] res = new string[ja.Count];
            for (int i = 0; i < ja.Count; i++)
            {
                res[i] = ja[i].ToString();
            }

            return res;
        }

        /// <summary>
        /// Получить массив товаров из документа
        /// </summary>
        /// <param name="docNumber">Номер документа</param>
        /// <returns>Массив товаров</returns>
        JArray GetProductsJsonArray(string docNumber)
        {
            // Returns the "results" array of /facade/doc/docNum/{number}/products, or null after
            // an error message.
            string cmd = "/facade/doc/docNum/{0}/products";
            string sdoc = string.Format(cmd, docNumber);
            string result, error;
            if (!CZQueryExecute(Token, StendAdress, sdoc, string.Empty, out result, out error))
            {
                AppManager.SendMessage(error, GetDisplayName(), MessageLevel.Error);
                return null;
            }
            JObject jb = JObject.Parse(result);
            if (!jb.ContainsKey("results"))
            {
                AppManager.SendMessage("No result returns", GetDisplayName(), MessageLevel.Error);
                return null;
            }

            return (JArray)jb["results"];


        }


        /// <summary>
        /// Получит объект CZProduct с товаром
        /// </summary>
        /// <param name="stend">команда stend (adress или v4Adress)</param>
        /// <param name="cmd">команда для выполения запроса</param>
        /// <param name="param">параметры запроса</param>
        /// <returns></returns>
        /// <remarks>
        /// Для адреса stend=StendAdress, для адреса stend=StendV4Adress
        /// Для запроса cmd="/facade/marked_products/info" param="cis=..." для поиска товара по КИ
        /// Для запроса cmd="/facade/identifytools/info" param="cis=..." для контрольных запросов
        /// </remarks>
        public CZProduct GetProduct(string stend, string cmd, string param)
        {
            // Uses the overload that also returns the full request URL. In developer mode a failed
            // request is shown with that URL in a tab before the error message is sent.
            string err, result, full;
            if(!CZQueryExecute(Token, stend, cmd, param, out result, out err, out full))
            {
                if (AppManager.DevelopeMode)
                {
                    chznak.winforms.TextViewer tw = new chznak.winforms.TextViewer();
                    tw.Caption = "Ошибка в запросе";
                    tw.SetText(full);
                    AppManager.ShowVisualElement(tw, VisualElementLocation.Tab);
                }
                AppManager.SendMessage(err, GetDisplayName(), MessageLevel.Error);
                return null;
            }

            CZProduct product = new CZProduct();
            // A parse failure returns null. In developer mode the raw response is shown, and a
            // response that begins exactly with the lowercase text <!doctype html> is also
            // rendered in a browser control.
            if (!product.ParseJsonObject(result))
            {
                if (AppManager.DevelopeMode)
                {
                    chznak.winforms.TextViewer tw = new chznak.winforms.TextViewer();
                    tw.Caption = "Ошибка в парсинге ответа";
                    StringBuilder sb = new StringBuilder();
                    sb.Append(full);
                    sb.Append("\r\n");
                    sb.Append(result);
                    tw.SetText(sb.ToString());
                    AppManager.ShowVisualElement(tw, VisualElementLocation.Tab);
                    
                }

                if(result.StartsWith("<!doctype html>"))
                {
                    WeldaRel.VisualControlHolder vch = new WeldaRel.VisualControlHolder();

                    vch.Caption = "Ответ HTML!!!";
                    vch.Closeable = true;

                    WebBrowser wb = new WebBrowser();
                    wb.DocumentText = result;
                    wb.Dock = DockStyle.Fill;

                    vch.Controls.Add(wb);
                    AppManager.ShowVisualElement(vch);
                }
                return null;
            }

            return product;


        }


        /// <summary>
        /// Возвращает информацию как о чужом коде
        /// </summary>
        /// <param name="cis">КИ (не полный GTIN)</param>
        /// <returns>Объект CZProduct с товаром</returns>
        public CZProduct GetCommonProduct(string cis)
        {
            // Looks a code up as another participant's code. The code is percent-encoded by
            // NormUrl and sent to /facade/marked_products/info on StendAdress.
            const string cmd = "/facade/marked_products/info";
            string par = "cis=" + NormUrl(cis);
            return GetProduct(StendAdress, cmd, par);
        }

        /// <summary>
        /// Возвращает информацию как е собственном коде
        /// </summary>
        /// <param name="cis">КИ (не полный GTIN)</param>
        /// <returns>Объект CZProduct с товаром</returns>
        public CZProduct GetMyProduct(string cis)
        {
            // Own-code lookup: /facade/identifytools/info on StendV4Adress, with the same
            // encoding.
            const string cmd = "/facade/identifytools/info";
            string par = "cis=" + NormUrl(cis);
            return GetProduct(StendV4Adress, cmd,par);
        }

        /// <summary>
        /// Comparer for List.Sort. Two nulls, or two empty names, compare equal. Non-empty names
        /// are compared with string.CompareTo, which uses the current culture.
        /// </summary>
        private static int sort_cz_product_name(CZProduct p1, CZProduct p2)
        {
            if (p1 == null && p2 == null) return 0;
            if (p1 == null) return -1;
            if (p2 == null) return 1;

            if(string.IsNullOrEmpty(p1.productName) && string.IsNullOrEmpty(p2.productName))
            {
                return 0;
            }  

            if (string.IsNullOrEmpty(p1.productName))
            {
                 return -1;
            }

            if (string.IsNullOrEmpty(p2.productName)) return 1;


            return p1.productName.CompareTo(p2.productName);
        }

        /// <summary>
        /// Возвращает массив объектов CZProduct для массива КИ
        /// </summary>
        /// <param name="ciss">Массив кодов КИ</param>
        /// <returns></returns>
        public CZProduct[] GetProductCommonJson(string[] ciss)
        {
            // Queries /facade/cis/cis_list in batches of 50 codes, each sent as a repeated cis=
            // parameter. For example, 120 codes make three requests carrying 50, 50 and 20
            // parameters. The response is a JSON object keyed by code.
            List<CZProduct> lst = new List<CZProduct>();
            string cmd = "/facade/cis/cis_list";
            int startIndex = 0;
            int parsetCount = 50;
            while (startIndex < ciss.Length)
            {
                StringBuilder sb = new StringBuilder();
                int realCount = 0;
                for (int i = startIndex; i < parsetCount + startIndex; i++)
                {
                    // Guards the last batch: positions past the end of ciss are skipped, so the
                    // final request carries only the remaining codes.
                    if ((startIndex + realCount) < ciss.Length)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append("&");
                        }

                        sb.Append("cis=");
                        sb.Append(NormUrl(ciss[i]));
                    }

                    realCount++;
                }

                string error, result;
                // A failed batch ends the whole call and returns the products collected so far,
                // unsorted.
                if (!CZQueryExecute(Token, StendAdress, cmd, sb.ToString(), out result, out error))
                {
                    AppManager.SendMessage(error, GetDisplayName(), MessageLevel.Error);
                    return lst.ToArray();
                }

                JObject ja = JObject.Parse(result);
                // Each batch response is checked against every input code, not only the codes in
                // that batch; every code found in the response adds one product.
                foreach (string s in ciss)
                {
                    if (ja.ContainsKey(s))
                    {
                        CZProduct czp = new CZProduct();
                        // On a parse failure the product still goes into the list, with cis set
                        // and Error set to "Parsing error".
                        if (!czp.ParseJsonObject(ja[s].ToString(), true))
                        {
                            czp.cis = s;
                            czp.Error = "Parsing error";
                        }

                        lst.Add(czp);
                    }

                }

                startIndex += parsetCount;
            }

            // The comparer orders by productName. Null items and items with an empty productName
            // sort first.
            lst.Sort(sort_cz_product_name);

            // The warning reports how many products were collected against how many codes were
            // requested, for example 48 of 50.
            if (lst.Count != ciss.Length)
            {
                AppManager.SendMessage("Только для" + lst.Count + " из " + ciss.Length + " найдена информация", GetDisplayName(), MessageLevel.Warning);
            }

            return lst.ToArray();
        }

        /// <summary>
        /// Fetches incoming documents (MT or True API per UseMT) and opens the list viewer. A
        /// failed fetch shows nothing beyond the error already sent.
        /// </summary>
        public void ViewInputDocuments()
        {
            List<CZDoc> docs = new List<CZDoc>();
            if (!GetInputDocuments(docs))
            {
                return;
            }

           ShowDocumentList(docs, "Входящие - " + GetDisplayName());

        }

        public void ViewOutputDocuments()
        {
            List<CZDoc> docs = new List<CZDoc>();
            if (!GetOutputDocuments(docs))
            {
                return;
            }

            ShowDocumentList(docs, "Исходящие - " + GetDisplayName());
        }

        public void ShowDocumentList()
        {
            List<CZDoc> docs = new List<CZDoc>();
            if (!GetDocuments(docs))
            {
                return;
            }

            ShowDocumentList(docs, "Список документов" + GetDisplayName());
        }

        /// <summary>
        /// Shows the documents and adds three toolbar buttons: product list, code export and
        /// document export. Each button's Tag holds the viewer, so the click handlers can read its
        /// current selection. SelectionMade opens the document body.
        /// </summary>
        public void ShowDocumentList(List<CZDoc> lst, string caption)
        {
            chznak.winforms.CZObjectListViewer clv = new winforms.CZObjectListViewer();
            clv.SetObjects(lst.ToArray());
            clv.Caption = caption;
            AppManager.VisualComponentsManager.Show(clv, VisualElementLocation.Dialog);
            ToolStripButton tsb = new ToolStripButton("Показать товары");
            tsb.Tag = clv;
            tsb.DisplayStyle = ToolStripItemDisplayStyle.Text;
            clv.ToolStrip.Items.Add(tsb);
            tsb.Click += BtnViewProducts_Click;

            ToolStripButton tsbs = new ToolStripButton("Выгрузить коды");
            tsbs.Tag = clv;
            tsbs.DisplayStyle = ToolStripItemDisplayStyle.Text;
            clv.ToolStrip.Items.Add(tsbs);
            tsbs.Click += BtnSaveCIS_Click;


            ToolStripButton tsbd = new ToolStripButton("Выгрузить документ");
            tsbd.Tag = clv;
            clv.ToolStrip.Items.Add(tsbd);
            tsbd.Click += BtnSaveContent_Click;

            clv.SelectionMade += Browser_SelectionMade;
        }

        /// <summary>
        /// The button handlers read the viewer from the sender's Tag and do nothing when no
        /// document is selected.
        /// </summary>
        private void BtnSaveContent_Click(object sender, EventArgs e)
        {
            chznak.winforms.CZObjectListViewer cDocBrowser = (sender as ToolStripButton).Tag as chznak.winforms.CZObjectListViewer;
            object o = cDocBrowser.GetSelectedObject();
            if (o == null)
            {
                return;
            }

            CZDoc doc = o as CZDoc;
            SaveDocumentContent(doc);
        }

        private void Browser_SelectionMade(object sender, EventArgs e)
        {
            chznak.winforms.CZObjectListViewer cDocBrowser = sender as chznak.winforms.CZObjectListViewer;
            object o = cDocBrowser.GetSelectedObject();
            if(o == null)
            {
                return;
            }

            ViewDocumentBody(o as CZDoc);
        }

        /// <summary>
        /// Exports the selected document's unique codes, one per line, and then opens the file. A
        /// failed lookup still writes an empty file.
        /// </summary>
        private void BtnSaveCIS_Click(object sender, EventArgs e)
        {
            chznak.winforms.CZObjectListViewer cDocBrowser = (sender as ToolStripButton).Tag as chznak.winforms.CZObjectListViewer;
            object o = cDocBrowser.GetSelectedObject();
            if (o == null)
            {
                return;
            }

            CZDoc doc = o as CZDoc;

            string[] cis = GetDocumentCIS(doc);
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Text files|*.txt";
                dlg.DefaultExt = ".txt";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllLines(dlg.FileName, cis);
                    GingerCore.ShellUtils.OpenFile(dlg.FileName);
                }
            }
        }

        private void BtnViewProducts_Click(object sender, EventArgs e)
        {
            chznak.winforms.CZObjectListViewer cDocBrowser = (sender as ToolStripButton).Tag as chznak.winforms.CZObjectListViewer;
            object o = cDocBrowser.GetSelectedObject();
            if (o == null)
            {
                return;
            }

            ViewProductList(o as CZDoc);
        }

        /// <summary>
        /// Loads the document's codes, fetches product data for them in batches and shows the
        /// products in a closeable tab. Selecting a product queries it again individually.
        /// </summary>
        void ViewProductList(CZDoc doc)
        {
            if (doc == null)
            {
                return;
            }

            chznak.winforms.CZObjectListViewer vi = new winforms.CZObjectListViewer();
            vi.Closeable = true;
            vi.Caption = doc.number;

            CZProduct[] lst = GetProductCommonJson(GetDocumentCIS(doc));

           

            vi.SetObjects(lst);

            vi.SelectionMade += Vi_SelectionMade;

            AppManager.VisualComponentsManager.Show(vi, VisualElementLocation.Tab);
        }

        /// <summary>
        /// Fetches full details for the selected product's cis through GetCommonProduct and shows
        /// them in a dialog captioned with the code.
        /// </summary>
        private void Vi_SelectionMade(object sender, EventArgs e)
        {
            chznak.winforms.CZObjectListViewer clv = sender as chznak.winforms.CZObjectListViewer;

            object o = clv.GetSelectedObject();
            if (o == null)
            {
                return;
            }

            CZProduct product = GetCommonProduct((o as CZProduct).cis);
            if(product == null)
            {
                return;
            }

            chznak.winforms.CZObjectPropertiesViewer czo = new winforms.CZObjectPropertiesViewer();
            czo.Caption = (o as CZProduct).cis;
            czo.SetExploredObject(product);

            AppManager.VisualComponentsManager.Show(czo, VisualElementLocation.Dialog);
        }

        /// <summary>
        /// Shows the MT compound product list of a document in a tab. Nothing is shown if the
        /// request fails.
        /// </summary>
        void ViewProductCompaundList(CZDoc doc)
        {
            List<CZProductCoumpaund> lst = new List<CZProductCoumpaund>();
            if(!FillDocumentItems(doc, lst))
            {
                return;
            }

            chznak.winforms.CZObjectListViewer vi = new winforms.CZObjectListViewer();
            vi.Closeable = true;
            vi.Caption = doc.number;

            vi.SetObjects(lst.ToArray());

            AppManager.VisualComponentsManager.Show(vi, VisualElementLocation.Tab);
        }

        /// <summary>
        /// Asks for a document number and lists its raw codes from StendAdress, duplicates
        /// included.
        /// </summary>
        public void ViewDocumentCodes()
        {
            string num;
            if(!WeldaRel.InputUtils.EditStringShort(string.Empty, "Введите код документа", string.Empty, out num))
            {
                return;
            }
            string[] codes = GetDocumentCIS(num);
            winforms.TextViewer tv = new winforms.TextViewer();
            tv.SetItems(codes);
            AppManager.ShowVisualElement(tv);
        }

        /// <summary>
        /// Same prompt as ViewDocumentCodes, but shows product data for the document's codes.
        /// </summary>
        public void ViewDocumentProducts()
        {
            string num;
            if (!WeldaRel.InputUtils.EditStringShort(string.Empty, "Введите код документа", string.Empty, out num))
            {
                return;
            }

            string[] codes = GetDocumentCIS(num);

            chznak.winforms.CZObjectListViewer clv = new winforms.CZObjectListViewer();
            clv.Closeable = true;
            clv.Caption = num;

            CZProduct[] lst = GetProductCommonJson(codes);



            clv.SetObjects(lst);

            AppManager.VisualComponentsManager.Show(clv);
        }

        /// <summary>
        /// Handler for a CZDocBrowser sender. It shows products for the selected document in a tab.
        /// </summary>
        private void Browser_ViewCodes(object sender, EventArgs e)
        {
            CZDoc doc = (sender as chznak.winforms.CZDocBrowser).GetSelectedDoc();
            if (doc == null)
            {
                return;
            }

            chznak.winforms.CZObjectListViewer clv = new winforms.CZObjectListViewer();
            clv.Closeable = true;
            clv.Caption = doc.number;

            CZProduct[] lst = GetProductCommonJson(GetDocumentCIS(doc));



            clv.SetObjects(lst);

            AppManager.VisualComponentsManager.Show(clv, VisualElementLocation.Tab);


        }

        /// <summary>
        /// Never returns null. It returns the participant name when found; otherwise the INN with
        /// the error in parentheses, or a fixed text followed by the INN when the response has no
        /// name.
        /// </summary>
        public string GetFirmName(string inn)
        {
            const string cmd = "/facade/participants/";
            string par = "inn=" + inn;
            string result, error;
            if(!CZQueryExecute(Token, StendAdress, cmd, par, out result, out error))
            {
                return inn +" (" + error +")";
            }

            JObject jb = JObject.Parse(result);
            if (jb.ContainsKey("name"))
            {
                return jb["name"].ToString();
            }

            return "Неизвестный с ИНН: " + inn;
        }

        /// <summary>
        /// Creates a shipment bound to this service, with both transfer and document dates set to
        /// now. The partner name is looked up only for a participant receiver; with not_oborot set,
        /// no request is made.
        /// </summary>
        public ShipmentDocument CreateShipmentDocument(string ourInn, string outerInn, string numer, bool not_oborot)
        {
            ShipmentDocument sd = new ShipmentDocument();
            sd.SetService(this);
            sd.trade_participant_inn_sender = ourInn;
            sd.trade_participant_inn_receiver = outerInn;
            sd.transfer_date = DateTime.Now;
            sd.move_document_date = DateTime.Now;
            sd.move_document_number = numer;
            sd.to_not_participant = not_oborot;
            if(!not_oborot)
            {
                sd.PartnerName = GetFirmName(outerInn);
            }

            return sd;
        }

        public void NewShipment()
        {
            using (InputNewShipmentForm frm = new InputNewShipmentForm())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // An empty receiver INN or outgoing number makes the method call itself to
                    // show a fresh form; each retry is a nested call, and a cancel ends the chain.
                    if (string.IsNullOrEmpty(frm.RecieverInn))
                    {

                        MessageBox.Show("Не указан ИНН");
                        NewShipment();
                        return;
                    }

                    if (string.IsNullOrEmpty(frm.OuterNum))
                    {

                        MessageBox.Show("Не указан исходящий номер");
                        NewShipment();
                        return;
                    }

                    ShipmentDocument sd = CreateShipmentDocument(OurInn, frm.RecieverInn, frm.OuterNum, frm.NotParticipant);

                    chznak.winforms.ShipmentDocumentEditCtrl2 ctl = new ShipmentDocumentEditCtrl2();
                    ctl.SetShipmentDocument(sd);

                    AppManager.VisualComponentsManager.Show(ctl);
                    ctl.Apply += NewShipmentViewCtrl_Apply;
                    ctl.Reject += NewShipmentViewCtrl_Reject;
                }
            }
        }

        /// <summary>
        /// Загружает документ отгрузки из xml
        /// </summary>
        public void LoadShipment()
        {
            // Loads a shipment from an XML file chosen by the user, binds it to this service and
            // opens it in the editor.
            using (OpenFileDialog fd = new OpenFileDialog())
            {
                fd.Filter = "XML|*.xml";
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    ShipmentDocument sd = ShipmentDocument.Load(fd.FileName);
                    sd.SetService(this);
                    chznak.winforms.ShipmentDocumentEditCtrl2 ctl = new ShipmentDocumentEditCtrl2();
                    ctl.SetShipmentDocument(sd);

                    AppManager.VisualComponentsManager.Show(ctl);
                }
            }
        }

        /// <summary>
        /// Binds the document to this service and opens the editor with an Apply handler (save as
        /// XML) and a Reject handler (close).
        /// </summary>
        public void ShowShipmentDocument(ShipmentDocument doc)
        {
            doc.SetService(this);
            chznak.winforms.ShipmentDocumentEditCtrl2 ctl = new ShipmentDocumentEditCtrl2();
            ctl.SetShipmentDocument(doc);
            AppManager.VisualComponentsManager.Show(ctl);
            ctl.Reject += NewShipmentViewCtrl_Reject;
            ctl.Apply += NewShipmentViewCtrl_Apply;
        }

        private void NewShipmentViewCtrl_Reject(object sender, EventArgs e)
        {
            AppManager.VisualComponentsManager.Close(sender as IVisualGingerElement);
        }

        /// <summary>
        /// Apply asks for an XML path first. Only when the user confirms are the editor's codes
        /// filled into the document, the shipment XML saved and the editor closed. Cancelling keeps
        /// the editor open and the document unchanged.
        /// </summary>
        private void NewShipmentViewCtrl_Apply(object sender, EventArgs e)
        {
            ShipmentDocument doc = (sender as ShipmentDocumentEditCtrl2).GetShipmentDocument();
            ProductKI[] kis = (sender as ShipmentDocumentEditCtrl2).GetKI();

            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "XML|*.xml";
                sfd.DefaultExt = ".xml";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    doc.FillProducts(kis);
                    doc.ToShipmentXML().Save(sfd.FileName);
                    AppManager.VisualComponentsManager.Close(sender as IVisualGingerElement);
                }
            }
        }

        /// <summary>
        /// Prompts for a code, cuts it at the group separator and shows the result of the
        /// other-participant lookup.
        /// </summary>
        public void ViewProductInfo()
        {
            string cis;
            if (InputCIS(out cis))
            {
                CZProduct product = GetCommonProduct(cis);
                if (product == null)
                {
                    return;
                }

                chznak.winforms.CZObjectPropertiesViewer czo = new winforms.CZObjectPropertiesViewer();
                czo.Caption = cis;
                czo.SetExploredObject(product);

                AppManager.VisualComponentsManager.Show(czo, VisualElementLocation.Dialog);
            }
        }

        /// <summary>
        /// Own-code variant, through GetMyProduct.
        /// </summary>
        public void ViewProductInfoOwned()
        {
            string cis;
            if (InputCIS(out cis))
            {
                CZProduct product = GetMyProduct(cis);
                if(product == null)
                {
                    return;
                }

                chznak.winforms.CZObjectPropertiesViewer czo = new winforms.CZObjectPropertiesViewer();
                czo.Caption = cis;
                czo.SetExploredObject(product);

                AppManager.VisualComponentsManager.Show(czo, VisualElementLocation.Dialog);
            }
        }

        /// <summary>
        /// Shows the string returned by CZSigner.SelectSertificatThumb in a message box.
        /// </summary>
        public void TestSigner()
        {
            MessageBox.Show(CZSigner.SelectSertificatThumb());
        }

        /// <summary>
        /// GETs the challenge for token creation with a 30000 ms (30 s) timeout and deserializes
        /// the body into CZTokenQueryData. One trailing slash is removed from stend, so stend "x/"
        /// and cmd "/auth/key" give "x/auth/key". Exceptions are not caught here.
        /// </summary>
        public static CZTokenQueryData QueryToken(string stend, string cmd)
        {
            CZTokenQueryData czr = null;
            if(stend.EndsWith("/"))
            {
                stend = stend.Substring(0, stend.Length - 1);
            }

            HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(stend + cmd);
            httpWebRequest.Method = "GET";
            httpWebRequest.Timeout = 30000;
           

            HttpWebResponse resp = (HttpWebResponse)httpWebRequest.GetResponse();

            using (Stream stream = resp.GetResponseStream())
            using (var reader = new StreamReader(stream))
            {
                czr = JsonConvert.DeserializeObject<CZTokenQueryData>(reader.ReadToEnd());
            }
            resp.Close();

            return czr;
        }

        /// <summary>
        /// POSTs qry serialized as JSON and deserializes the answer into CZTokenAnswereData. No
        /// timeout is set, so the HttpWebRequest default of 100 seconds applies. Exceptions reach
        /// the caller.
        /// </summary>
        public static CZTokenAnswereData ReturnToken(string stend, string cmd, CZTokenQueryData qry)
        {
            CZTokenAnswereData czr = null;
            if (stend.EndsWith("/"))
            {
                stend = stend.Substring(0, stend.Length - 1);
            }
            HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(stend + cmd);
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json; charset=UTF-8";
            httpWebRequest.Accept = "application/json";

            using (Stream stream = httpWebRequest.GetRequestStream())
            using (var writer = new StreamWriter(stream))
            {

                writer.Write(JsonConvert.SerializeObject(qry));
            }

            HttpWebResponse resp = (HttpWebResponse)httpWebRequest.GetResponse();

            using (Stream stream = resp.GetResponseStream())
            using (var reader = new StreamReader(stream))
            {
                czr = JsonConvert.DeserializeObject<CZTokenAnswereData>(reader.ReadToEnd());
            }
            resp.Close();

            return czr;
        }

        /// <summary>
        /// выполнение GET запроса ЧЗ
        /// </summary>
        /// <param name="token">Наш токен в 64-е кодировке</param>
        /// <param name="stend">Дома или проде находимся</param>
        /// <param name="cmd">Конкретная операция</param>
        /// <param name="flt">Параметры/фильтр для операции</param>
        /// <param name="error">Ошибка которая возникла в случае не успешного выполнения операции</param>
        /// <param name="result">Результат операции</param>
        /// <returns>true-операция успешна</returns>
        public static bool CZQueryExecute(string token, string stend, string cmd, string flt, out string result, out string error, out string errorQuery)
        {
            // Same GET as the six-argument overload, but on failure it also returns the full
            // request URL in errorQuery. It does not set ServicePointManager.SecurityProtocol, so
            // it uses whatever the process currently has.
            result = string.Empty;
            error = string.Empty;
            errorQuery = string.Empty;
            if(stend.EndsWith("/"))
            {
                stend = stend.Substring(0, stend.Length - 1);
            }

            // URL construction example: stend "x/", cmd "/doc/list" and flt "pg=p" give
            // "x/doc/list?pg=p". flt must arrive already encoded; nothing here escapes it.
            string s =  stend + cmd;
            if(!string.IsNullOrEmpty(flt))
            {
                s += "?" + flt;
            }
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(s);
                httpWebRequest.Method = "GET";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add("Authorization: Bearer " + token);

                HttpWebResponse resp = (HttpWebResponse)httpWebRequest.GetResponse();

                using (Stream stream = resp.GetResponseStream())
                using (var reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
                resp.Close();
            }
            catch (Exception ex)
            {
                // Any exception, including an HTTP error status thrown by GetResponse, becomes
                // false with its message. The body of an error response is not read.
                error = ex.Message;
                errorQuery = s;
                return false;
            }

            return true;
        }

        /// <summary>
        /// GET with TLS 1.2 and a bearer token, with the same result and error contract as
        /// CZQueryExecute.
        /// </summary>
        public static bool CZGetQueryExecuteTrueApi(string token, string stend, string cmd, string flt, out string result, out string error, string productGroup = "")
        {
            result = string.Empty;
            error = string.Empty;
            if (stend.EndsWith("/"))
            {
                stend = stend.Substring(0, stend.Length - 1);
            }

            string s = stend + cmd;
            if (!string.IsNullOrEmpty(flt))
            {
                s += "?" + flt;
            }
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(s);
                httpWebRequest.Method = "GET";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add("Authorization: Bearer " + token);


                HttpWebResponse resp = (HttpWebResponse)httpWebRequest.GetResponse();

                using (Stream stream = resp.GetResponseStream())
                using (var reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
                resp.Close();
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// GET with a bearer token that returns the response body as text and true on success. On
        /// any failure, result is empty and error holds the exception message.
        /// </summary>
        public static bool CZQueryExecute(string token, string stend, string cmd,  string flt, out string result, out string error)
        {
            result = string.Empty;
            error = string.Empty;
            if (stend.EndsWith("/"))
            {
                stend = stend.Substring(0, stend.Length - 1);
            }

            string s = stend + cmd;
            if (!string.IsNullOrEmpty(flt))
            {
                s += "?" + flt;
            }

            try
            {
                // ServicePointManager.SecurityProtocol is process-wide, so setting it to TLS 1.2
                // here affects every later request in the process, including those of the overload
                // that never sets it.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(s);
                httpWebRequest.Method = "GET";
                httpWebRequest.ContentType = "application/json";
               httpWebRequest.Headers.Add("Authorization: Bearer " + token);

                HttpWebResponse resp = (HttpWebResponse)httpWebRequest.GetResponse();

                using (Stream stream = resp.GetResponseStream())
                using (var reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
                resp.Close();
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// POST variant. The body is written as is, through a StreamWriter with its default UTF-8
        /// encoding.
        /// </summary>
        public static bool CPostQueryExecute(string token, string stend, string cmd, string flt, string strData, out string result, out string error)
        {
            result = string.Empty;
            error = string.Empty;
            if (stend.EndsWith("/"))
            {
                stend = stend.Substring(0, stend.Length - 1);
            }

            string s = stend + cmd;
            if (!string.IsNullOrEmpty(flt))
            {
                s += "?" + flt;
            }
            
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(s);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add("Authorization: Bearer " + token);
                httpWebRequest.Accept = "*/*";
                using (Stream stream = httpWebRequest.GetRequestStream())
                using (var writer = new StreamWriter(stream))
                {

                    writer.Write(strData);
                }


                // The response is read in a separate try. On a WebException the server's error
                // body is read into result and false is returned, so callers such as GetCisInfos
                // can still parse per-code errors.
                try
                {
                    HttpWebResponse resp = (HttpWebResponse)httpWebRequest.GetResponse();

                    using (Stream stream = resp.GetResponseStream())
                    using (var reader = new StreamReader(stream))
                    {
                        result = reader.ReadToEnd();
                    }
                    resp.Close();
                }
                catch (WebException ex)
                {
                    using (Stream stream = ex.Response.GetResponseStream())
                    using (var reader = new StreamReader(stream))
                    {
                        result = reader.ReadToEnd();
                    }
                    error = ex.Message;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Failures outside the response read carry the request URL, appended after " - ".
                error = ex.Message + " - " + s;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same POST without an Authorization header. On HTTP errors only the exception message is
        /// returned; the error body is not read.
        /// </summary>
        public static bool CPostQueryExecuteNoToken(string stend, string cmd, string flt, string strData, out string result, out string error)
        {
            result = string.Empty;
            error = string.Empty;
            if (stend.EndsWith("/"))
            {
                stend = stend.Substring(0, stend.Length - 1);
            }

            string s = stend + cmd;
            if (!string.IsNullOrEmpty(flt))
            {
                s += "?" + flt;
            }
            
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(s);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Accept = "*/*";
                using (Stream stream = httpWebRequest.GetRequestStream())
                using (var writer = new StreamWriter(stream))
                {

                    writer.Write(strData);
                }


                HttpWebResponse resp = (HttpWebResponse)httpWebRequest.GetResponse();

                using (Stream stream = resp.GetResponseStream())
                using (var reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
                resp.Close();
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Diagnostic POST that returns a readable log instead of a flag. The log holds a
        /// timestamp, the URL, the method, every request header (the Authorization header with the
        /// token included), the body, a second timestamp and the response or error body.
        /// </summary>
        public static string CPostQueryExecute(string token, string stend, string cmd, string flt, string strData)
        {
            string result = string.Empty;
            string error;
            if (stend.EndsWith("/"))
            {
                stend = stend.Substring(0, stend.Length - 1);
            }

            string s = stend + cmd;
            if (!string.IsNullOrEmpty(flt))
            {
                s += "?" + flt;
            }

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            StringBuilder sb = new StringBuilder();
            sb.Append(DateTime.Now);
            sb.Append("\r\n");
            sb.Append("Request\r\n");
            sb.Append("URL: ");
            sb.Append(s);
            sb.Append("\r\n");
            HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(s);
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Headers.Add("Authorization: Bearer " + token);
            httpWebRequest.Accept = "*/*";

            sb.Append("Method: ");
            sb.Append(httpWebRequest.Method);
            sb.Append("\r\n");
            
            foreach(string ss in httpWebRequest.Headers.AllKeys)
            {
                sb.Append(ss);
                sb.Append(": ");
                sb.Append(httpWebRequest.Headers.Get(ss));
                sb.Append("\r\n");
            }

            sb.Append("Data: ");
            sb.Append(strData);
            sb.Append("\r\n");

            using (Stream stream = httpWebRequest.GetRequestStream())
            using (var writer = new StreamWriter(stream))
            {

                writer.Write(strData);
            }

            // Only errors while getting the response are caught, and their body goes into the log.
            // Other exceptions reach the caller.
            try
            {
                HttpWebResponse resp = (HttpWebResponse)httpWebRequest.GetResponse();

                using (Stream stream = resp.GetResponseStream())
                using (var reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
                resp.Close();
            }
            catch (WebException ex)
            {
                using (Stream stream = ex.Response.GetResponseStream())
                using (var reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
                error = ex.Message;
            }
            sb.Append("\r\n");
            sb.Append(DateTime.Now);
            sb.Append("\r\n");
            sb.Append("Response\r\n");
            sb.Append(result);


            return sb.ToString();
        }

        /// <summary>
        /// Получает GTIN из КИ
        /// </summary>
        /// <param name="cis">КИ</param>
        /// <param name="returnCisOnError">Возвращать КИ если не смогли</param>
        /// <returns></returns>
        public static string ExtractGTIN(string cis, bool returnCisOnError = false)
        {
            // A code must start with 01, be at least 18 characters long and have 21 at positions
            // 16–17; the 14 characters after 01 are the GTIN. Example: 0112345678901234215ABC
            // gives 12345678901234. Any other input gives an empty string, or the input itself
            // when returnCisOnError is true.
            if (!cis.StartsWith("01"))
            {
                if(returnCisOnError)
                {
                    return cis;
                }
                return string.Empty;
            }

            if(cis.Length < 18)
            {
                if (returnCisOnError)
                {
                    return cis;
                }
                return string.Empty;
            }

            if(!cis.Substring(16, 2).Equals("21"))
            {
                if (returnCisOnError)
                {
                    return cis;
                }
                return string.Empty;
            }

            return cis.Substring(2, 14);
        }

        /// <summary>
        /// Проверяет является ли заданная строка КИ
        /// </summary>
        /// <param name="cis">КИ</param>
        /// <returns>true- если является КИ</returns>
        public static bool IsCIS(string cis)
        {
            // Applies the same three checks as ExtractGTIN and returns them as a boolean.
            if (!cis.StartsWith("01"))
            {
               return false;
            }

            if (cis.Length < 18)
            {
                return false;
            }

            if (!cis.Substring(16, 2).Equals("21"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Выделяет собственно КИ из строки вывода по протоколу GS1-128
        /// </summary>
        /// <param name="fullCode">Полный код в GS1-128</param>
        /// <returns>КИ</returns>
        public static string ExtractCIS(string fullCode)
        {
            // Cuts the code at the first character with code 29, the ASCII group separator.
            // Without a separator the first 31 characters are kept: a 40-character input gives 31
            // characters, and an input of 31 or fewer is returned whole. A separator at position 0
            // gives an empty string.
            int p = fullCode.IndexOf(char.ConvertFromUtf32(29));
            if (p < 0)
            {
                p = 31;
            }
            if(fullCode.Length < p + 1)
            {
                return fullCode;
            }

            return fullCode.Substring(0, p);
        }

        /// <summary>
        /// Characters that make NormCSV wrap a value in quotes.
        /// </summary>
        static char[] SPEC_CHARS = new char[]{'!', '\\', '"', '%', '&', '\'', '*', '+', '-', '.', '/', '_', ',', ':', ';', '=', '<', '>', '?', '(', ')'};

        /// <summary>
        /// Percent-encodes each listed punctuation character by its ASCII code. Every other
        /// character, including spaces and non-ASCII letters, passes through unchanged.
        /// </summary>
        public static string GetUrlStringFromChar(char cr)
        {
            switch(cr)
            {
                case '!':
                    return "%21";
                case '\\':
                    return "%5C";
                case '"':
                    return "%22";
                case '%':
                    return "%25";
                case '&':
                    return "%26";
                case '\'':
                    return "%27";
                case '*':
                    return "%2A";
                case '+':
                    return "%2B";
                case '-':
                    return "%2D";
                case '.':
                    return "%2E";
                case '/':
                    return "%2F";
                case '_':
                    return "%5F";
                case ',':
                    return "%2C";
                case ':':
                    return "%3A";
                case ';':
                    return "%3B";
                case '=':
                    return "%3D";
                case '<':
                    return "%3C";
                case '>':
                    return "%3E";
                case '?':
                    return "%3F";
                case '(':
                    return "%28";
                case ')':
                    return "%29";
                default:
                    return cr.ToString();
            }  
        }

        /// <summary>
        /// Applies GetUrlStringFromChar to every character; for example, "a+b/c" becomes
        /// "a%2Bb%2Fc".
        /// </summary>
        public static string NormUrl(string value)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i< value.Length; i++)
            {
                sb.Append(GetUrlStringFromChar(value[i]));
            }
            return sb.ToString();
        }

        /// <summary>
        /// CSV quoting. A value containing a double quote is wrapped in quotes with each inner
        /// quote doubled: a"b becomes "a""b". Otherwise the value is wrapped only if it contains
        /// one of the SPEC_CHARS (a,b becomes "a,b"), and is returned unchanged if it does not.
        /// </summary>
        public static string NormCSV(string value)
        {
            if (value.Contains("\""))
            {
                
                StringBuilder sb = new StringBuilder();
                sb.Append("\"");
                for(int i = 0; i < value.Length; i++)
                {
                    if(value[i].Equals('"'))
                    {
                        sb.Append("\"\"");
                    }
                    else
                    {
                        sb.Append(value[i]);
                    }
                }
                sb.Append("\"");
                return sb.ToString();
            }

            for(int i = 0; i < SPEC_CHARS.Length; i++)
            {
                if(value.Contains(SPEC_CHARS[i]))
                {
                    return "\"" + value + "\"";
                }
            }

            return value;
        }

        /// <summary>
        /// Escapes double quotes with a backslash so the value can be embedded in a JSON string
        /// literal: a"b becomes a\"b. Other characters, backslashes included, pass through
        /// unchanged.
        /// </summary>
        public static string NormJSON(string value)
        {
            if (value.Contains("\""))
            {
                
                StringBuilder sb = new StringBuilder();
                
                for(int i = 0; i < value.Length; i++)
                {
                    if(value[i].Equals('"'))
                    {
                        sb.Append("\\\"");
                    }
                    else
                    {
                        sb.Append(value[i]);
                    }
                }
                
                return sb.ToString();
            }
            return value;
        }

        /// <summary>
        /// Выводит форму ввода КИ и возвращает результат
        /// </summary>
        /// <param name="value">результат</param>
        /// <returns>true - если нажата кнопка ОК</returns>
        public static bool InputCode(out string value)
        {
            // Modal code-input dialog centred on the screen. value is the form's Code on OK and
            // empty otherwise.
            using (InputCodeForm frm = new InputCodeForm())
            {
                frm.StartPosition = FormStartPosition.CenterScreen;
                if(frm.ShowDialog() == DialogResult.OK)
                {
                    value = frm.Code;
                    return true;
                }
            }

            value = string.Empty;
            return false;
        }

        /// <summary>
        /// Выводит форму ввода КИ и возвращает результат
        /// </summary>
        /// <param name="value">результат</param>
        /// <returns>true - если нажата кнопка ОК</returns>
        public static bool InputCode(out string value, int top, int left, int width)
        {
            using (InputCodeForm frm = new InputCodeForm())
            {
                // Same dialog at an explicit position. width applies only when positive; otherwise
                // the form keeps its designed width.
                frm.StartPosition = FormStartPosition.Manual;
                frm.Left = left;
                frm.Top = top;
                if(width > 0)
                {
                    frm.Width = width;
                }
               
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    value = frm.Code;
                    return true;
                }
            }

            value = string.Empty;
            return false;
        }

        /// <summary>
        /// Вводит КИ через диалог и эфозвращает выделенный КИ
        /// </summary>
        /// <param name="value">КИ</param>
        /// <returns></returns>
        public static bool InputCIS(out string value)
        {
            string cis;
            if(InputCode(out cis))
            {
                // InputCode followed by ExtractCIS, so a full scanned code is reduced to the part
                // before the group separator.
                value = ExtractCIS(cis);
                return true;
            }

            value = string.Empty;
            return false;
        }

        /// <summary>
        /// Выполняет сканирование кода
        /// </summary>
        /// <param name="value">Отсканированный код</param>
        /// <param name="initialString">Начальная строка - будет отослана при открытии формы</param>
        /// <returns>true - если сканирование нажата кнопка Ok</returns>
        public static bool ScanCode(out string value, string initialString = null)
        {
            // Shows a half-transparent, borderless, topmost scan form at the top edge of the
            // primary screen's working area, centred horizontally. initialString is handed to the
            // form before it opens.
            using (ScanCodeForm frm = new ScanCodeForm())
            {
                frm.Opacity = 0.5;
                frm.FormBorderStyle = FormBorderStyle.None;
                frm.TopMost = true;

                // Example: a working area starting at 0 that is 1920 wide and a form 400 wide give
                // Left = 0 + 960 − 200 = 760.
                frm.Left = Screen.PrimaryScreen.WorkingArea.Left + Screen.PrimaryScreen.WorkingArea.Width / 2 - frm.Width /2 ;
                frm.Top = Screen.PrimaryScreen.WorkingArea.Top;
                frm.SetInitialString(initialString);

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    value = frm.ScannedCode;
                    return true;
                }
            }

            value = string.Empty;
            return false;
        }

        /// <summary>
        /// Формаирует код КИ для вывода на экран
        /// </summary>
        /// <param name="cis">КИ</param>
        /// <returns>Отформатированная строка</returns>
        public static string FormattedCIS(string cis)
        {
            // Builds a display form of the code with the 01 and 21 prefixes set in parentheses.
            // Example: 0112345678901234215ABC becomes ( 01 ) 12345678901234 ( 21 ) 5ABC. The
            // offsets are fixed, so input of another shape is marked at the same positions. Null
            // or blank input gives an empty string.
            if (string.IsNullOrWhiteSpace(cis))
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            for(int i = 0; i < cis.Length; i++)
            {
                if(i == 0)
                {
                    sb.Append("( ");
                }
                else if (i == 2)
                {
                    sb.Append(" ) ");
                }
                else if (i == 16)
                {
                    sb.Append(" ( ");
                }
                else if (i == 18)
                {
                    sb.Append(" ) ");
                }

                sb.Append(cis[i]);
            }

            return sb.ToString();
        }

        #region Константы наименований полей документа
        /// <summary>
        /// Field-name constants for document data. They are static fields, not readonly, so they
        /// are shared by every user of the class.
        /// </summary>
        public static string DN_PRODUCT_NAME = "ProductName";
        public static string DN_GTD = "GTD";
        public static string DN_COUNTRY_CODE = "CountryCode";
        public static string DN_COUNTRY_NAME = "CountryName";
        public static string DN_QUANTATY_DECLARED = "QuantatyDeclared";
        public static string DN_QUANTATY_FACT = "QuantatyFact";
        public static string DN_PRICE_PER_UNIT = "PricePerUnit";
        public static string DN_SUM_NOT_TAX = "SumNotTax";
        public static string DN_SUM_TAX = "SumTax";
        public static string DN_CIS = "CIS";
        public static string DN_GTIN = "GTIN";
        public static string DN_CODE_TYPE = "CodeType";

        #endregion

        /// <summary>
        /// Pairs the JSON text found under the requested key with the optional error text from the
        /// same array element. Instances are built by the three-argument GetRequestJsonObjects.
        /// </summary>
        class RequestData
        {
            public string KeyString { get; set; }
            public string ErrorString { get; set; }
        }


    }
}
