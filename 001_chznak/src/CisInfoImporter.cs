/*
 * Fills the database with code information from the marking service. Execute reads codes from the
 * first column of GetCisCommand's result, normalizes each with ExtractCIS, and requests all of
 * them from CZService in one batch. It then writes each found code through UpdateCisInfoCommand.
 * ExecuteResult becomes true only when the whole pass completes. Missing codes and failed writes
 * produce warnings only.
 */
using System.Data;
using GingerCore;
using GingerCore.Config;

namespace chznak
{
    /// <summary>
    /// Компонент выгрузки информации из ЧЗ по CIS.
    /// </summary>
    public class CisInfoImporter : GingerComponentBase, IGingerExecutableComponent
    {
        //Region: Компонента
        /// <summary>
        /// флаг выполнения.
        /// </summary>
        private bool _executeResult;

        /// <summary>
        /// команда получения кодов.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.SelectSet)]
        [PropertyDescription("Команда получения списка кодов в один столбец. Если есть параметры - должны быть в контексте выполнения")]
        public int GetCisCommand { get; set; }

        /// <summary>
        /// команда загрузки данных о кодах.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Modify)]
        [PropertyDescription("Команда записи инфо о коде. Имена параметров должны совпадать с полями CZCisInfo")]
        public int UpdateCisInfoCommand { get; set; }

        /// <summary>
        /// сервис ЧЗ.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigService))]
        [PropertyDescription("Сервис честного знака")]
        public int CZServiceID { get; set; }
        
        /// <summary>
        /// контекст выполнения.
        /// </summary>
        public GingerContext ExecuteContext => this._executeContext;

        GingerContext _executeContext = new GingerContext();

        /// <summary>
        /// результат выполнения.
        /// </summary>
        public bool ExecuteResult => _executeResult;

        public void Execute()
        {
            // Reset first, so every early return leaves ExecuteResult false.
            _executeResult = false;

            CZService czs = this.AppManager.GetService(CZServiceID) as CZService;
            if (czs == null)
            {
                AppManager.SendConfigurationError("Не найден сервис ЧЗ");
                return;
            }

            // The select runs with ExecuteContext, so the caller must place any parameters the
            // command needs there beforehand.
            DataTable dt = this.AppManager.ExecuteSelectCommand(GetCisCommand, this.ExecuteContext);
            if (dt == null)
                return;

            string[] cisCodes = new string[dt.Rows.Count];

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Only column 0 of each row is read. Every value passes through ExtractCIS before
                // the batch request.
                cisCodes[i] = CZService.ExtractCIS(dt.Rows[i][0].ToString());
            }

            CZCisInfo[] cisInfos = czs.GetCisInfos(cisCodes);
            if (cisInfos == null)
                return;

            for (int i = 0; i < cisInfos.Length; i++)
            {
                // Requested is false when the returned cis differs from the requested one. Such a
                // code is reported as not found and is not written.
                if (!cisInfos[i].Requested) //код не существует. Нечего его писать в БД
                {
                    AppManager.SendMessage($"Код {cisInfos[i].requestedCis} не найден в ЧЗ", GetDisplayName(), MessageLevel.Warning);
                    continue;
                }

                // The write context is built from the info object with DBReflectedAttribute and
                // then joined with ExecuteContext. The update command thus gets values from the
                // info object and the execution parameters together.
                GingerContext ctx = new GingerContext(cisInfos[i], typeof(DBReflectedAttribute));
                ctx.Join(this.ExecuteContext);

                // A failed write only warns. The loop continues and ExecuteResult is not affected.
                if (!AppManager.ExecuteCommand(UpdateCisInfoCommand, ctx))
                    AppManager.SendMessage($"Код {cisInfos[i].requestedCis} - не удалось записать новую информацию", GetDisplayName(), MessageLevel.Warning);
            }

            // True means the batch was processed, even if some codes were missing or failed to
            // write.
            _executeResult = true;
        }

        //Region: Service
        protected override bool InitInstanceProperties()
        {
            // Nothing needs preparing, so initialization always succeeds.
            return true;
        }
    }
}
