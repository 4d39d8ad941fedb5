/*
 * Shows the marking codes of an outgoing shipment document as a check list in input mode inside a
 * host application. Setup runs in the same order as for incoming documents: SetAppManager stores
 * the configuration and adds the Save and Clear buttons, then SetDocument fills the grid. Save
 * replaces the accepted list with the checked codes and persists it, and Clear empties and
 * persists it. Both reload through Reset. No document events are subscribed, so Release has
 * nothing to undo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using GingerCore;
using GingerCore.Config;
using GingerCore.GingerException;
using chznak.Properties;
using DataServices;

namespace chznak.winforms
{
    /// <summary>
    /// Компонент проверки списка кодов маркировки (КИ/КМ) отгрузки
    /// </summary>
    public class ChildOutgoCheckList : CheckList, IGingerDocumentVisualComponent
    {
        /// <summary>
        /// Only a GingerShipmentDocumentDBOutgoing is accepted; it is null until SetDocument
        /// succeeds.
        /// </summary>
        private GingerShipmentDocumentDBOutgoing _gingerShipDoc;
        private ConfigGingerComponent _config;

        ToolStripButton _btnApply;
        ToolStripButton _btnReject;

        //-----------------------
        /// <summary>
        /// Обновить список
        /// </summary>
        private void Reset()
        {
            _list.Clear();

            if(_gingerShipDoc == null)
                return;

            // Refills from the shipment's current codes and repaints the grid.
            Fill(_gingerShipDoc.Shipment.GetKI(true));
            gingerDataGridView1.Invalidate();
        }

        //--------------


        protected override bool GetInputMode()
        {
            // True switches the base CheckList into input mode, the opposite of the incoming
            // variant.
            return true;
        }

        /// <summary>
        /// Корневой документ
        /// </summary>
        public IGingerDocument Document { get { return _gingerShipDoc; } }

        //--------------

        public int ConfigID
        {
            get { return _config.ID; }
        }

        //---------------

        public GingerAppManager AppManager { get; private set; }

        //----------------

        public string GetDescription()
        {
            return _config.Description;
        }
        public string GetDisplayName()
        {
            return _config.DisplayName;
        }

        /// <summary>
        /// SetDocument adds no event handlers, so there is nothing to detach; the document
        /// reference is kept.
        /// </summary>
        public void Release()
        {
            // ничего не делать
        }

        /// <summary>
        /// Returns false without a manager or with a config of the wrong type (reported to the
        /// manager); button creation runs once, whatever the number of calls.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            if(AppManager == null)
                return false;

            if (config is ConfigGingerComponent)
                _config = (ConfigGingerComponent)config;
            else
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }

            _config.GetExtendedConfigProperties().Apply(this);

            if(_btnApply == null)
            {
                _btnApply = new ToolStripButton("Сохранить", Resources.check2);
                _btnApply.ToolTipText = "Записать отсканированные коды";
                toolStrip1.Items.Add(_btnApply);
                _btnApply.Click += BtnApply_Click;
            }

            if(_btnReject == null)
            {
                _btnReject = new ToolStripButton("Очистить", Resources.forbidden);
                _btnReject.ToolTipText = "Удалить все отсканированные коды";
                toolStrip1.Items.Add(_btnReject);
                _btnReject.Click += BtnReject_Click;
            }

            return true;
        }

        //---------------

        private void BtnReject_Click(object sender, EventArgs e)
        {
            // Empties the saved list, persists it and reloads.
            _gingerShipDoc.Shipment.accepted_cis_lis.Clear();
            _gingerShipDoc.SaveAcceptedList();
            Reset();
        }

        //---------------

        private void BtnApply_Click(object sender, EventArgs e)
        {
            // Replaces rather than merges: previously saved codes that are no longer checked are
            // dropped.
            _gingerShipDoc.Shipment.accepted_cis_lis.Clear();
            _gingerShipDoc.Shipment.accepted_cis_lis.AddRange(GetCheckedCISs());
            _gingerShipDoc.SaveAcceptedList();
            Reset();
        }

        //-----------------------


        public void SetDocument(IGingerDocument value)
        {
            _gingerShipDoc = value as GingerShipmentDocumentDBOutgoing;

            if (_gingerShipDoc == null)
            {
                // AppManager must be set before this call, since errors are reported through it.
                AppManager.SendConfigurationError("Only 'GingerShipmentDocumentDBOutgoing' is supported");
                return;
            }

            pnlStatus.Visible = true;

            Reset();
            ResetStatus();

            // The remove column is hidden when present.
            if(colRemove != null)
            {
                colRemove.Visible = false;
            }
        }

        protected override void OnCisInfoNeed(string cis)
        {
            // A missing service or one of another type is reported as a configuration error, and
            // no details are shown.
            var czSrv = AppManager.GetService(_gingerShipDoc.CZServiceID) as CZService;

            if(czSrv == null)
            {
                AppManager.SendConfigurationError("Не удается найти сервис ЧЗ");
                return;
            }

            czSrv.ViewCISInfo(cis);
        }

    }
}
