/*
 * SetReferenceBooks rebuilds the tabs, creating one ReferenceItemSelectControl for each book the
 * app manager resolves. It keeps the controls in _selectors in the same order as the tab pages,
 * and CurrentSelector relies on that order to map the selected tab index to its control. Showing
 * the form and switching tabs both move focus to the start of the current list. ResultContext
 * reads the selection of the current tab only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel
{
    /// <summary>
    /// Chooses a record of an entity kept in several reference books: one tab per book, each
    /// with its own list. The chosen record's context is ResultContext.
    /// </summary>
    public partial class FormMultiReferenceSelector : Form
    {
        /// <summary>
        /// Runs parallel to tabBooks.TabPages, so index i in both refers to the same book; a book
        /// that does not resolve is left out of both.
        /// </summary>
        private readonly List<ReferenceItemSelectControl> _selectors = new List<ReferenceItemSelectControl>();

        public FormMultiReferenceSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The context of the record chosen in the current tab; empty when none was chosen.
        /// </summary>
        [Browsable(false)]
        public GingerContext ResultContext
        {
            get
            {
                ReferenceItemSelectControl selector = CurrentSelector;
                IReferenceItem item = selector == null ? null : selector.SelectedItem;
                if (item == null)
                {
                    return new GingerContext();
                }
                // If the book finds the key, its full context at that index is returned; otherwise
                // a context is built from the key member and the item's key value alone.
                IReferenceBook book = selector.ReferenceBook;
                int index = book.IndexOf(item.KeyValue);
                return index >= 0 ? new GingerContext(book.GetContext(index)) : new GingerContext(book.KeyMember, item.KeyValue);
            }
        }

        public void SetReferenceBooks(GingerAppManager appManager, ConfigReferenceBook[] books)
        {
            // The old selectors are disposed before the list is cleared, so repeated calls leave
            // no controls behind. This happens even when the arguments are null, which leaves the
            // form with no tabs.
            tabBooks.TabPages.Clear();
            foreach (ReferenceItemSelectControl selector in _selectors)
            {
                selector.Dispose();
            }
            _selectors.Clear();
            if (appManager == null || books == null)
            {
                return;
            }
            foreach (ConfigReferenceBook config in books)
            {
                IReferenceBook book = appManager.GetReferenceBook(config.ID);
                // A book ID that the app manager cannot resolve gets no tab.
                if (book == null)
                {
                    continue;
                }
                ReferenceItemSelectControl selector = new ReferenceItemSelectControl();
                selector.ReferenceBook = book;
                selector.OwnerForm = this;
                selector.Dock = DockStyle.Fill;
                TabPage page = new TabPage(config.DisplayName);
                page.ToolTipText = config.Description;
                page.Controls.Add(selector);
                tabBooks.TabPages.Add(page);
                _selectors.Add(selector);
            }
            // Book names are appended only while the title is empty or still the default, so a
            // caption set by the caller is kept. For example, books "A" and "B" give "Выбор: A,
            // B", built from all configured books.
            if (Text.Length == 0 || Text == "Выбор")
            {
                Text = "Выбор: " + string.Join(", ", Array.ConvertAll(books, b => b.DisplayName));
            }
        }

        private ReferenceItemSelectControl CurrentSelector
        {
            get
            {
                int index = tabBooks.SelectedIndex;
                // Null when no tab is selected (index -1) or when the index is outside the list.
                return index < 0 || index >= _selectors.Count ? null : _selectors[index];
            }
        }

        private void FormMultiReferenceSelector_Shown(object sender, EventArgs e)
        {
            ReferenceItemSelectControl selector = CurrentSelector;
            if (selector != null)
            {
                selector.SetFocusToBegin();
            }
        }

        private void tabBooks_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReferenceItemSelectControl selector = CurrentSelector;
            if (selector != null)
            {
                selector.SetFocusToBegin();
            }
        }
    }
}
