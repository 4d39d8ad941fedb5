using System;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using System.ComponentModel;

namespace WeldaRel {
	/// <summary>
	/// Journal grid that opens the document of the chosen row and, where allowed, creates new
	/// documents of a fixed type.
	/// </summary>
	public class JournalDataObjectGridBrowser: GingerDataObjectsGridBroswer {

		// Конфигурация документа, который нужно создавать/открывать
		private ConfigDocument _documentConfig;

		// Поле с кодом документа
		private string _documentIDField;

		// Поле типом документа
		private string _documentTypeField;

		private void BtnPeriod_Click(object sender, EventArgs e) {
			int period;
			// The button is added only when the collection implements IPeriodical. If the dialog
			// is cancelled, the period is unchanged.
			if(AppManager.ExecuteDialogInput(((IPeriodical)Grid.DataList).GetCurrentPeriod(), "Период в днях", "Выбрать период (количество дней до начала завтрашнего дня).", out period)) {
				((IPeriodical)Grid.DataList).SetPeriod(period);
			}
		}

		private void BtnNewDoc_Click(object sender, EventArgs e) {
			AppManager.DocumentCreate(_documentConfig.ID.ToString());
			// The list is refreshed after creation so that the new document appears.
			Grid.DataList.ExecuteRefresh(-1);
		}
		
		public void SetJournal(IGingerDataObjectsCollection collection, ConfigItem listConfig, ConfigDocument documentConfig, string documentIDField) {
			_documentConfig = documentConfig;
			_documentIDField = documentIDField;

			// Toolbar buttons are inserted at index 0, so the one added last ends up first:
			// "Добавить" sits left of "Период".
			SetDataCollection(collection, listConfig);

			// Если задействован интерфейс периода, то добавляем кнопку периода
			if (ReflectionUtils.InterfaceImplemented(collection.GetType(), typeof(IPeriodical))) {
				ToolStripButton btnPeriod = new ToolStripButton(Properties.Resources.calendar);
				btnPeriod.Text = "Период";
				btnPeriod.ToolTipText = "Выбрать период (количество дней до начала завтрашнего дня).";
				ToolStrip.Items.Insert(0, btnPeriod);
				btnPeriod.Click += BtnPeriod_Click;
			}

			// Если включен режим добавления новый документов
			if (_documentConfig.AllowAdd()) {
				ToolStripButton btn = new ToolStripButton(VisualComponentManagerWinForms.GetImageSmall(_documentConfig));
				btn.Text = "Добавить";
				btn.ToolTipText = "Добавить новый документ '" + _documentConfig.DisplayName + "'";
				ToolStrip.Items.Insert(0, btn);
				btn.Click += BtnNewDoc_Click;
			}

			// Для режима "только чтение" нужно скрыть кнопки добавления/удаления
			if (!collection.AllowAdd && !collection.AllowRemove)
				SetEditButtonsVisible(false);
			else
				SetEditButtonsVisible(true);
			
			SelectContext += new EventHandler<GingerContextEventArgs>(JournalDataObjectGridBrowser_SelectContext);
		}

		/// <summary>
		/// Instead of the defined document, open the document whose type
		/// is taken from the documentTypeField of the selected row
		/// </summary>
		public void SetJournal(IGingerDataObjectsCollection collection, ConfigItem listConfig, string documentTypeField, string documentIDField) {

			// _documentConfig is not set by this overload, so the new-document button is never
			// added.
			_documentTypeField = documentTypeField;
			_documentIDField = documentIDField;

			SetDataCollection(collection, listConfig);

			// Если задействован интерфейс периода, то добавляем кнопку периода
			if (ReflectionUtils.InterfaceImplemented(collection.GetType(), typeof(IPeriodical))) {
				ToolStripButton btnPeriod = new ToolStripButton(Properties.Resources.calendar);
				btnPeriod.Text = "Период";
				btnPeriod.ToolTipText = "Выбрать период (количество дней до начала завтрашнего дня).";
				ToolStrip.Items.Insert(0, btnPeriod);
				btnPeriod.Click += BtnPeriod_Click;
			}

			if (!collection.AllowAdd && !collection.AllowRemove)
				SetEditButtonsVisible(false);
			else
				SetEditButtonsVisible(true);

			SelectContext += new EventHandler<GingerContextEventArgs>(JournalDataObjectGridBrowser_SelectContextFromField);
		}

		/// <summary>
		/// Same as JournalDataObjectGridBrowser_SelectContext below but the document to open is defined in the table row (_documentTypeField)
		/// </summary>
		private void JournalDataObjectGridBrowser_SelectContextFromField(object sender, GingerContextEventArgs e) {
			// The document type is read from the row; a value that is not an integer becomes 0.
			AppManager.OpenDocument(ValueUtils.ValueAsInteger(e.Context[_documentTypeField],0), e.Context[_documentIDField]);
		}

		private void JournalDataObjectGridBrowser_SelectContext(object sender, GingerContextEventArgs e) {
			AppManager.OpenDocument(_documentConfig.ID, e.Context[_documentIDField]);
		}
	}
}
