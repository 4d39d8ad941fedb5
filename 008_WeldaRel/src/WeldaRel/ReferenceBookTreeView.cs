/*
 * Fills a TreeView from a reference book in one of three shapes, chosen by ResetItems: a flat
 * list, a hierarchy expanded on demand, or groups from a parent book with the book's items beneath
 * each group. Each node carries its item in Tag. Expandable nodes get a placeholder child so the
 * expand glyph shows, and OnBeforeExpand replaces the placeholder with real children when the node
 * is opened. For a grouped book, expanding a group calls Select on the child book with that group,
 * so the book's current contents follow the last expanded group.
 */
using System;
using System.Windows.Forms;

using GingerCore;

namespace WeldaRel
{
    public class ReferenceBookTreeView : TreeView
    {
        private IReferenceBook _book;
        /// <summary>
        /// When set, the tree is shown in two levels: items of this book are the top nodes, and
        /// _book's items go under them.
        /// </summary>
        private IReferenceBook _groupBook;

        //! Внутренняя процедура, вызывается из публичных процедур установки книги. Выполняет общую
        //! для них процедуру первоначальной очистки дерева.
        private void InitTree()
        {
            Nodes.Clear();
        }

        //! Внутренняя процедура, вызывается при обновлении данных, когда книга не является деревом
        private void FillAsList()
        {
            Nodes.Clear();
            for (int i = 0; i < _book.Count; i++)
                Nodes.Add(_book[i].DisplayValue).Tag = _book[i];
        }

        //! Внутренняя процедура, вызывается при обновлении данных, когда книга является деревом
        private void FillAsTree()
        {
            Nodes.Clear();
            // The root item whose key equals RootValue gets no placeholder, so it shows no expand
            // glyph.
            string rootValue = ((IReferenceBookTree)_book).RootValue;
            IReferenceItem[] items = ((IReferenceBookTree)_book).GetRootItems();
            for (int i = 0; i < items.Length; i++)
            {
                TreeNode node = Nodes.Add(items[i].DisplayValue);
                node.Tag = items[i];
                if (!items[i].KeyValue.ToString().Equals(rootValue))
                    node.Nodes.Add(string.Empty);
            }
        }

        //! Внутренняя процедура, вызывается при обновлении данных, когда элементы книги размещаются
        //! на втором уровне дерева
        private void FillAsTwoLevel()
        {
            Nodes.Clear();
            for (int i = 0; i < _groupBook.Count; i++)
            {
                TreeNode node = Nodes.Add(_groupBook[i].DisplayValue);
                node.Tag = _groupBook[i];
                // A placeholder with a null Tag; the real children replace it when the group is
                // expanded.
                node.Nodes.Add("<empty>");
            }
        }
        //! Публичная процедура, заменяет (инициализирует) книгу новой
        public void SetReferenceBook(IReferenceBook book)
        {
            // Any previous book's nodes are cleared and the book is dropped before the new one is
            // set.
            if (_book != null)
            {
                BeginUpdate();
                Nodes.Clear();
                EndUpdate();
                _book = null;
            }
            InitTree();
            if (book == null) return;
            // A child book takes its parent as the group book, so it is shown as two levels.
            if (book is GingerReferenceBookChild)
            {
                _groupBook = ((GingerReferenceBookChild)book).GetParent();
                _book = book;
            }
            else
            {
                _groupBook = null;
                _book = book;
            }
            ResetItems();
        }
        //! Публичная процедура устанавливает связанные книги
        public void SetReferenceBook(IReferenceBook groupBook, IReferenceBook book)
        {
            if (_book != null)
            {
                BeginUpdate();
                Nodes.Clear();
                EndUpdate();
                _book = null;
            }
            InitTree();
            if (book == null) return;
            _groupBook = groupBook;
            _book = book;
            ResetItems();
        }

        //! Публичная процедура обновления данных
        public void ResetItems()
        {
            BeginUpdate();
            Nodes.Clear();
            if (_groupBook != null)
            {
                FillAsTwoLevel();
            }
            else if (_book.IsTree)
            {
                FillAsTree();
            }
            else
            {
                FillAsList();
            }
            EndUpdate();
        }

        //! Публичная функция получения выбранной книги
        public IReferenceBook GetReferenceBook()
        {
            return _book;
        }
        //! Публичная функция получения выбранного элемента книги
        public IReferenceItem GetSelectedItem()
        {
            if (SelectedNode == null) return null;
            // In two-level mode, a top-level node is a group and not an item of the book, so null
            // is returned.
            if (_groupBook != null && SelectedNode.Level == 0) return null;
            return (GingerCore.IReferenceItem)SelectedNode.Tag;
        }
        //! Публичная процедура, отображает в книге элемент по ключу key
        public GingerCore.IReferenceItem FindByKey(object key)
        {
            // Only top-level nodes are searched. In two-level mode these are groups, so a matching
            // node is selected but null is returned.
            foreach (TreeNode node in Nodes)
                if (((IReferenceItem)node.Tag).KeyValue.Equals(key))
                {
                    SelectedNode = node;
                    return GetSelectedItem();
                }
            return null;
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);

            if (_book == null) return;
            // Placeholder nodes carry no Tag and are not expanded.
            if (e.Node.Tag == null) return;

            if (_groupBook != null)
            {
                if (e.Node.Level == 0)
                {
                    // Each expansion reloads the child book for this group through Select and
                    // rebuilds the node's children from it.
                    e.Node.Nodes.Clear();
                    ((IReferenceBookChild)_book).Select((IReferenceItem)e.Node.Tag);
                    for (int i = 0; i < _book.Count; i++)
                        e.Node.Nodes.Add(_book[i].DisplayValue).Tag = _book[i];
                    return;
                }
            }
            else if (_book.IsTree)
            {
                e.Node.Nodes.Clear();
                IReferenceItem[] items = ((IReferenceBookTree)_book).GetChildItems((IReferenceItem)e.Node.Tag);
                for (int j = 0; j < items.Length; j++)
                    if (!items[j].KeyValue.Equals(((IReferenceItem)e.Node.Tag).KeyValue))
                    {
                        TreeNode node = e.Node.Nodes.Add(items[j].DisplayValue);
                        node.Tag = items[j];
                        // Every child gets a placeholder, even a leaf, so its glyph stays until
                        // expanding it finds no children.
                        node.Nodes.Add(string.Empty);
                    }
            }
        }
    }
}
