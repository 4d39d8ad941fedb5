using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Отличается от базового контрола добавленными кнопками управления. Важный момент: ему требуется внешний GUI-контроллер
    /// для доступа к управлению данными таблицы.
    /// </summary>
    public class DataRowSelectorController : DataRowSelector
    {
        //! Кнопка "Добавить"
        private ToolStripButton _btnAdd;

        //! Таблица-контроллер
        private IDataTableController _controller;

        //! Внешняя функция. устанавливает контроллер и запускает процедуру инициализации грида в базовом классе
        public void SetDataSource(IDataTableController value, string searchDataPropertyName)
        {
            // A null controller is stored before the return, which leaves the grid as it was and
            // makes Add do nothing.
            _controller = value;
            if (_controller == null) return;
            // FieldSet is set first so the base class does not rebuild it from the table.
            FieldSet = _controller.DataFields;
            base.SetDataSource(_controller.Table, searchDataPropertyName, FieldSet.AppManager);
            // Before any data source the button keeps its default Enabled state.
            _btnAdd.Enabled = _controller.AllowAdd;
        }

        //! Конструктор класса
        public DataRowSelectorController()
            : base()
        {
            _btnAdd = new ToolStripButton("Добавить", Properties.Resources.add);
            _btnAdd.ToolTipText = _btnAdd.Text;
            _btnAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStrip1.Items.Add(_btnAdd);
            _btnAdd.Click += new EventHandler(BtnAdd_Click);
        }

        //! По кнопке "Добавить" управление передается контроллеру GUI.
        private void BtnAdd_Click(object sender, EventArgs e)
        {
            if (_controller == null) return;
            DataRow newRow = _controller.ExecuteDialogAdd();
            if (newRow != null)
            {
                // The list size is refreshed to include the new row. LocateRow then selects it
                // only if it passes the current filter.
                ResetList();
                LocateRow(newRow);
            }
        }

        public IDataTableController Controller { get { return _controller; } }
    }

    //! Это уже контрол выборки строки из референсного справочника
    public class DataRowSelectorReference : DataRowSelectorController
    {
        private GingerReferenceBook _book;
        public void SetDataSource(GingerReferenceBook book)
        {
            // The book's display field serves as the prefix search and filter column.
            SetDataSource(book.TableController, book.Config.DisplayDataPropertyName);
            _book = book;
        }
        public GingerReferenceBook Book { get { return _book; } }
    }
}
