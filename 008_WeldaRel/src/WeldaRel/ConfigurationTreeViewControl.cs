/*
 * Shows the configuration behind a GingerAppManager as a WinForms tree that loads its branches on
 * demand. It also offers toolbar and context-menu commands to create, edit, delete, import, save,
 * check and export configuration items. Each TreeNode carries a Tag whose type decides how its
 * children are built and what a double-click opens: config items, item collections, link folders,
 * command-method folders and the small marker classes declared at the end of the class. An
 * unloaded branch holds one tag-less placeholder child; BeforeExpand passes the node to ResetNode,
 * which rebuilds its children from the ConfigurationManager, and AfterCollapse puts the
 * placeholder back. ResetTreeView has to run first, because it sets the manager fields and the
 * root nodes that the handlers rely on.
 */
using GingerCore;
using GingerCore.Config;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// User control with a toolbar on top and a TreeView docked to fill the rest. The tree stays
    /// empty until ResetTreeView is given an application manager.
    /// </summary>
    public class ConfigurationTreeViewControl : UserControl
    {
        /// <summary>
        /// Null until ResetTreeView sets it. The toolbar and menu handlers open dialogs and
        /// editors, and reach the developer configuration, through this field.
        /// </summary>
        private GingerAppManager _appManager;
        /// <summary>
        /// Copied from _appManager.ConfigManager in ResetTreeView. The builder methods read
        /// configuration items through it, so they must not run before the first ResetTreeView.
        /// </summary>
        private ConfigurationManager _configManager;

        /// <summary>
        /// Root nodes. ResetTreeView creates them and replaces them on each rebuild. The add-item
        /// handlers use them to find the branch to reload after a new item is created.
        /// </summary>
        private TreeNode _nodeAssemblies;
        private TreeNode _nodeConnectors;
        private TreeNode _nodeData;
        private TreeNode _nodeServices;
        private TreeNode _nodeComponents;
        private TreeNode _nodeScript;
        private TreeNode _nodeMenu;

        /// <summary>
        /// Container that owns the context menu and the image list created with it in
        /// InitializeComponent. Dispose releases it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Controls created by InitializeComponent, which also attaches the click, expand, collapse
        /// and opening handlers below.
        /// </summary>
        private ToolStrip toolStrip1;
        private TreeView treeView1;
        private ImageList imageList1;
        private ToolStripButton tsbRebuild;
        private ToolStripDropDownButton tsbAddNewItemMenu;
        private ToolStripMenuItem menuAssemblies;
        private ToolStripMenuItem menuConnector;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem menuCommand;
        private ToolStripMenuItem menuDocument;
        private ToolStripMenuItem menuTable;
        private ToolStripMenuItem menuReferenceBook;
        private ToolStripMenuItem menuEntity;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem menuService;
        private ToolStripMenuItem menuComponent;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem menuMenuItem;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem menuProperties;
        private ToolStripMenuItem menuRelations;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem menuDelete;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem mnuCopyToCurrentConfig;
        private ToolStripMenuItem fieldToolStripMenuItem;
        private ToolStripMenuItem scriptToolStripMenuItem;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButtonCheckConfig;
        private ToolStripMenuItem inplaceEditorToolStripMenuItem;
        private ToolStripButton tsbConfigProperties;
        private ToolStripButton tsbAddResource;
        private ToolStripButton tsbLoadConfigFromFile;
        private ToolStripButton tsbExportConfigFile;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem copyIDToClipboard;
        private ToolStripMenuItem menuPresentation;
        private ToolStripMenuItem menuList;

        /// <summary>
        /// Replaces a node's children with one placeholder child that has no Tag. The TreeView then
        /// shows an expand glyph, and ResetNode, which ignores tag-less nodes, replaces the
        /// placeholder on the first expand.
        /// </summary>
        private void SetEmptySubItem(TreeNode node)
        {
            node.Nodes.Clear();
            node.Nodes.Add("<пусто>");
        }

        /// <summary>
        /// Rebuilds a connector node, whose Tag must be a ConfigDataConnector. Children come in
        /// this order: the query editor entry, the database tables entry, the testing folder, then
        /// one folder per command method that has commands.
        /// </summary>
        private void ResetConnector(TreeNode node)
        {
            node.Nodes.Clear();
            AddNodeEditors(node);
            AddNodeTableEditor(node);
            // The testing folder has no Tag, so ResetNode never rebuilds it and AfterCollapse
            // keeps its children. Its table checks are therefore filled here straight away.
            TreeNode nodeCheck = node.Nodes.Add("Тестирование");
            nodeCheck.ImageIndex = 24;
            nodeCheck.SelectedImageIndex = 24;
            AddNodeTableCheck(nodeCheck);
            // A folder is added only for methods that have at least one command on this connector.
            // A connector that has only update and delete commands gets just those two folders, in
            // the order of these calls.
            AddNodeCommandMethod(node, CommandMethod.select, 8);
            AddNodeCommandMethod(node, CommandMethod.selected, 9);
            AddNodeCommandMethod(node, CommandMethod.selectedFocused, 14);
            AddNodeCommandMethod(node, CommandMethod.update, 10);
            AddNodeCommandMethod(node, CommandMethod.add, 11);
            AddNodeCommandMethod(node, CommandMethod.delete, 12);
            AddNodeCommandMethod(node, CommandMethod.execute, 2);
            AddNodeCommandMethod(node, CommandMethod.create, 13);
            AddNodeCommandMethod(node, CommandMethod.refresh, 15);
        }

        /// <summary>
        /// Maps a command method to its imageList1 index for command nodes inside a method folder;
        /// for example, update gives 10 and refresh gives 15. Execute and any method not listed
        /// fall to the default 2, the same index GetImageIndexOfConfigItem uses for execute.
        /// </summary>
        private int GetImageIndexByCommandMethod(CommandMethod method)
        {
            switch (method)
            {
                case CommandMethod.select:
                    return 8;
                case CommandMethod.selected:
                    return 9;
                case CommandMethod.selectedFocused:
                    return 14;
                case CommandMethod.update:
                    return 10;
                case CommandMethod.add:
                    return 11;
                case CommandMethod.delete:
                    return 12;
                case CommandMethod.create:
                    return 13;
                case CommandMethod.refresh:
                    return 15;
                default:
                    return 2;
            }
        }

        /// <summary>
        /// Adds a method folder under a connector node, tagged with a ConfigCommandMethodFolder.
        /// The folder is added to node.Nodes before ResetConfigCommandMethodFolder runs, because
        /// that method reads the connector from node.Parent, which is set only once the folder
        /// belongs to the tree.
        /// </summary>
        private void AddNodeCommandMethod(TreeNode node, CommandMethod method, int imageIndex)
        {
            int connID = ((ConfigDataConnector)node.Tag).ID;
            // A method with no commands gets no folder at all. The same query runs again inside
            // ResetConfigCommandMethodFolder to fill the folder.
            if (_configManager.GetCommands(connID, method).Length == 0)
                return;
            TreeNode nodeMethod = node.Nodes.Add(method.ToString());
            nodeMethod.Tag = new ConfigCommandMethodFolder()
            {
                Method = method
            };
            nodeMethod.ImageIndex = 24;
            nodeMethod.SelectedImageIndex = 24;
            ResetConfigCommandMethodFolder(nodeMethod);
        }

        /// <summary>
        /// Adds the query editor entry. Its EditorType.update Tag makes PerfomAction open the SQL
        /// editor for the parent connector's runtime data connector.
        /// </summary>
        private void AddNodeEditors(TreeNode node)
        {
            TreeNode editorNode = node.Nodes.Add(WeldaRel.Properties.Resources.strQuery);
            editorNode.Tag = EditorType.update;
            editorNode.ImageIndex = 6;
            editorNode.SelectedImageIndex = 6;
        }

        /// <summary>
        /// Adds the database tables entry, tagged EditorType.select, which PerfomAction turns into
        /// the table editor for the parent connector. Icon 32 is set on the connector node passed
        /// in, not on the new entry.
        /// </summary>
        private void AddNodeTableEditor(TreeNode node)
        {
            TreeNode n = node.Nodes.Add(WeldaRel.Properties.Resources.strTablesDB);
            n.Tag = EditorType.select;
            node.ImageIndex = 32;
            node.SelectedImageIndex = 32;
        }

        /// <summary>
        /// Fills a folder with the configuration's table checks, ordered through GetSortedItems by
        /// their CheckOrder field. Every check shares the icon of the first item. An empty list
        /// leaves the folder with no children and so no expand glyph.
        /// </summary>
        private void AddNodeTableCheck(TreeNode node)
        {
            node.Nodes.Clear();
            ConfigTableCheck[] items = _configManager.TableCheckers.GetSortedItems("CheckOrder");
            if (items.Length == 0)
                return;
            int imageIndex = GetImageIndexOfConfigItem(items[0]);
            for (int i = 0; i < items.Length; i++)
            {
                TreeNode tableNode = node.Nodes.Add(items[i].GetDevelopmentName());
                tableNode.Tag = items[i];
                tableNode.ImageIndex = imageIndex;
                tableNode.SelectedImageIndex = imageIndex;
                // Items the current configuration cannot write are drawn gray. These are the items
                // that CanCopyToCurrent lets the user copy into the current configuration.
                if (!items[i].CanWrite)
                    tableNode.ForeColor = Color.Gray;
                // Each check gets a placeholder, so its own branch is built by ResetNode on the
                // first expand.
                SetEmptySubItem(tableNode);
            }
        }

        /// <summary>
        /// Rebuilds the eight folders under the data root. Each folder is filled at once, and each
        /// listed item gets its one-level folder structure.
        /// </summary>
        private void ResetData()
        {
            _nodeData.Nodes.Clear();
            // Each folder's Tag is the configuration collection itself. ResetNode sends such a Tag
            // to ResetCollectionItems on expand, and the add handlers find the folder by comparing
            // this Tag with a collection, not by its position.
            TreeNode node1 = _nodeData.Nodes.Add(WeldaRel.Properties.Resources.strFields);
            node1.Tag = _configManager.DataFields;
            node1.ImageIndex = 24;
            node1.SelectedImageIndex = 24;
            ResetCollectionItems(node1);

            TreeNode node21 = _nodeData.Nodes.Add(WeldaRel.Properties.Resources.strInplaceEditors);
            node21.Tag = _configManager.InPlaceEditors;
            node21.ImageIndex = 24;
            node21.SelectedImageIndex = 24;
            ResetCollectionItems(node21);
            TreeNode node3 = _nodeData.Nodes.Add(WeldaRel.Properties.Resources.strTables);
            node3.Tag = _configManager.DataTableControllers;
            node3.ImageIndex = 24;
            node3.SelectedImageIndex = 24;
            ResetCollectionItems(node3);

            TreeNode node4 = _nodeData.Nodes.Add(WeldaRel.Properties.Resources.strDocuments);
            node4.Tag = _configManager.Documents;
            node4.ImageIndex = 24;
            node4.SelectedImageIndex = 24;
            ResetCollectionItems(node4);

            TreeNode node9 = _nodeData.Nodes.Add(WeldaRel.Properties.Resources.strLists);
            node9.Tag = _configManager.DataListControllers;
            node9.ImageIndex = 24;
            node9.SelectedImageIndex = 24;
            ResetCollectionItems(node9);

            TreeNode node7 = _nodeData.Nodes.Add(WeldaRel.Properties.Resources.strEntities);
            node7.Tag = _configManager.Entities;
            node7.ImageIndex = 24;
            node7.SelectedImageIndex = 24;
            ResetCollectionItems(node7);

            TreeNode node5 = _nodeData.Nodes.Add(WeldaRel.Properties.Resources.strReferenceBooks);
            node5.Tag = _configManager.ReferenceBooks;
            node5.ImageIndex = 24;
            node5.SelectedImageIndex = 24;
            ResetCollectionItems(node5);

            TreeNode node10 = _nodeData.Nodes.Add(WeldaRel.Properties.Resources.strPresentations);
            node10.Tag = _configManager.DataPresentations;
            node10.ImageIndex = 24;
            node10.SelectedImageIndex = 24;
            ResetCollectionItems(node10);
        }

        private void ResetDataControllers(TreeNode node)
        {
            node.Nodes.Clear();
            ConfigDataTableController[] items = _configManager.DataTableControllers.GetItems();
            if (items.Length == 0)
                return;
            int imageIndex = GetImageIndexOfConfigItem(items[0]);
            for (int i = 0; i < items.Length; i++)
            {
                TreeNode tableNode = node.Nodes.Add(items[i].GetDevelopmentName());
                tableNode.Tag = items[i];
                tableNode.ImageIndex = imageIndex;
                tableNode.SelectedImageIndex = imageIndex;
                if (!items[i].CanWrite)
                    tableNode.ForeColor = Color.Gray;
                SetEmptySubItem(tableNode);
            }
        }

        private void ResetDocumentControllers(TreeNode node)
        {
            node.Nodes.Clear();
            ConfigDocument[] items = _configManager.Documents.GetItems();
            if (items.Length == 0)
                return;
            int imageIndex = GetImageIndexOfConfigItem(items[0]);
            for (int i = 0; i < items.Length; i++)
            {
                TreeNode documentNode = node.Nodes.Add(items[i].DisplayName);
                documentNode.Tag = items[i];
                documentNode.ImageIndex = imageIndex;
                documentNode.SelectedImageIndex = imageIndex;
                if (!items[i].CanWrite)
                    documentNode.ForeColor = Color.Gray;
                ResetConfigItem(documentNode);
            }
        }

        /// <summary>
        /// Lists the menu items under parentID and recurses into each one, so the whole submenu is
        /// built eagerly and a menu branch never holds a placeholder. A parentID of 0 gives the top
        /// level.
        /// </summary>
        private void ResetMenu(TreeNode node, int parentID)
        {
            node.Nodes.Clear();
            ConfigMenuItem[] childs = _configManager.GetChildMenuItems(parentID, true, false);
            for (int i = 0; i < childs.Length; i++)
            {
                TreeNode menuNode = node.Nodes.Add(childs[i].DisplayName);
                menuNode.Tag = childs[i];
                menuNode.ImageIndex = 21;
                menuNode.SelectedImageIndex = 21;
                // Gray marks menu items the current configuration cannot write, the same rule used
                // for other items.
                if (!childs[i].CanWrite)
                    menuNode.ForeColor = Color.Gray;
                ResetMenu(menuNode, childs[i].ID);
            }
        }

        /// <summary>
        /// Acts only on a GingerObjectCategoryNode Tag. It lists the category's top-level menu
        /// items, each followed by its full submenu from ResetMenu. Any other Tag leaves the node
        /// unchanged.
        /// </summary>
        private void ResetCategoryMenu(TreeNode node)
        {
            if (node.Tag == null)
                return;
            if (node.Tag.GetType().Equals(typeof(GingerObjectCategoryNode)))
            {
                GingerObjectCategory category = ((GingerObjectCategoryNode)node.Tag).Category;
                node.Nodes.Clear();
                ConfigMenuItem[] items = _configManager.GetParentMenuItemsOfCategory(category);
                for (int i = 0; i < items.Length; i++)
                {
                    TreeNode nodeMenuCategory = node.Nodes.Add(items[i].GetDevelopmentName());
                    nodeMenuCategory.Tag = items[i];
                    nodeMenuCategory.ImageIndex = 21;
                    nodeMenuCategory.SelectedImageIndex = 21;
                    if (!items[i].CanWrite)
                        nodeMenuCategory.ForeColor = Color.Gray;
                    ResetMenu(nodeMenuCategory, items[i].ID);
                }
            }
        }

        /// <summary>
        /// Adds a folder named after the category enum value, tagged with a
        /// GingerObjectCategoryNode and holding a placeholder, so its menus load only when the
        /// folder is first expanded.
        /// </summary>
        private void AddCategoryMenuNode(TreeNode node, GingerObjectCategory categ)
        {
            GingerObjectCategoryNode gocNode = new GingerObjectCategoryNode()
            {
                Category = categ
            };
            TreeNode nodeMenu = node.Nodes.Add(categ.ToString());
            nodeMenu.Tag = gocNode;
            nodeMenu.ImageIndex = 24;
            nodeMenu.SelectedImageIndex = 24;
            SetEmptySubItem(nodeMenu);
        }

        /// <summary>
        /// Rebuilds the menu root as seven category folders, in the fixed order of these calls.
        /// Their contents are loaded lazily through ResetCategoryMenu.
        /// </summary>
        private void ResetMenuApplication()
        {
            _nodeMenu.Nodes.Clear();
            AddCategoryMenuNode(_nodeMenu, GingerObjectCategory.application);
            AddCategoryMenuNode(_nodeMenu, GingerObjectCategory.browser);
            AddCategoryMenuNode(_nodeMenu, GingerObjectCategory.executable);
            AddCategoryMenuNode(_nodeMenu, GingerObjectCategory.interpreter);
            AddCategoryMenuNode(_nodeMenu, GingerObjectCategory.platformCS);
            AddCategoryMenuNode(_nodeMenu, GingerObjectCategory.report);
            AddCategoryMenuNode(_nodeMenu, GingerObjectCategory.windows);
        }

        /// <summary>
        /// Lists the items of a collection node: the collection's StoredType selects which items
        /// GetConfigItemsOfType returns. A null Tag leaves the node untouched.
        /// </summary>
        private void ResetCollectionItems(TreeNode node)
        {
            if (node.Tag == null)
                return;
            // The menu collection is shown as a tree starting from parent ID 0, not as a flat
            // list.
            if (node.Tag.Equals(_configManager.MenuItems))
            {
                ResetMenu(node, 0);
                return;
            }
            // Any other Tag must implement IConfigItemCollection, or this cast throws.
            Type configType = ((IConfigItemCollection)node.Tag).StoredType;
            ConfigItem[] items = _configManager.GetConfigItemsOfType(configType, true);
            node.Nodes.Clear();
            for (int i = 0; i < items.Length; i++)
            {
                TreeNode itemNode = node.Nodes.Add(items[i].GetDevelopmentName());
                itemNode.Tag = items[i];
                itemNode.ImageIndex = GetImageIndexOfConfigItem(items[i]);
                itemNode.SelectedImageIndex = itemNode.ImageIndex;
                if (!items[i].CanWrite)
                    itemNode.ForeColor = Color.Gray;
                // Each item's own structure, meaning link folders with placeholders or a
                // connector's sub-nodes, is built right away. A collection branch is therefore
                // filled two levels deep on expand.
                ResetConfigItem(itemNode);
            }
        }

        /// <summary>
        /// Chooses an item's imageList1 index from its runtime type, and for a command from its
        /// Method. For example, a ConfigCommand with Method update gives 10 and a ConfigDocument
        /// gives 19. Anything unmatched gives 21.
        /// </summary>
        private int GetImageIndexOfConfigItem(ConfigItem item)
        {
            // These are exact type comparisons, so a class derived from one of the listed types
            // does not match and falls through to 21.
            if (item.GetType().Equals(typeof(ConfigCommand)))
            {
                CommandMethod method = ((ConfigCommand)item).Method;
                switch (method)
                {
                    case CommandMethod.select:
                        return 8;
                    case CommandMethod.selected:
                        return 9;
                    case CommandMethod.update:
                        return 10;
                    case CommandMethod.add:
                        return 11;
                    case CommandMethod.delete:
                        return 12;
                    case CommandMethod.execute:
                        return 2;
                    case CommandMethod.create:
                        return 13;
                    case CommandMethod.selectedFocused:
                        return 14;
                    case CommandMethod.refresh:
                        return 15;
                    default:
                        return 21;
                }
            }
            if (item.GetType().Equals(typeof(ConfigDataConnector)))
                return 1;
            if (item.GetType().Equals(typeof(ConfigDocument)))
                return 19;
            if (item.GetType().Equals(typeof(ConfigDataTableController)))
                return 3;
            if (item.GetType().Equals(typeof(ConfigGingerComponent)))
                return 26;
            if (item.GetType().Equals(typeof(ConfigService)))
                return 20;
            if (item.GetType().Equals(typeof(ConfigReferenceBook)))
                return 28;
            if (item.GetType().Equals(typeof(ConfigEntityInfo)))
                return 27;
            if (item.GetType().Equals(typeof(ConfigDataListController)))
                return 33;
            if (item.GetType().Equals(typeof(ConfigDataPresentation)))
                return 34;
            return 21;
        }

        /// <summary>
        /// Rebuilds an item node from its Tag. A connector gets its connector structure, and a menu
        /// item gets its submenu. Any other item gets an optional command text node followed by
        /// lazy link folders.
        /// </summary>
        private void ResetConfigItem(TreeNode node)
        {
            node.Nodes.Clear();
            ConfigItem configItem = node.Tag as ConfigItem;
            // A node whose Tag is not a ConfigItem is left with no children.
            if (configItem == null)
                return;
            if (configItem is ConfigDataConnector)
            {
                ResetConnector(node);
            }
            else if (configItem is ConfigMenuItem)
            {
                ResetMenu(node, configItem.ID);
            }
            else
            {
                if (configItem is ConfigCommand)
                {
                    ConfigCommand comm = (ConfigCommand)configItem;
                    // Only procedure and sqlText commands get a text node. Its ConfigCommandText
                    // Tag makes a double-click open the command editor for the owning command.
                    if (comm.Syntax == CommandSyntaxType.procedure)
                    {
                        TreeNode commProcNode = node.Nodes.Add(WeldaRel.Properties.Resources.strProcedureDefinition);
                        commProcNode.Tag = new ConfigCommandText()
                        {
                            OwnerCommand = (ConfigCommand)configItem
                        };
                        commProcNode.ImageIndex = 6;
                        commProcNode.SelectedImageIndex = 6;
                    }
                    else if (comm.Syntax == CommandSyntaxType.sqlText)
                    {
                        TreeNode commProcNode = node.Nodes.Add(WeldaRel.Properties.Resources.strTextSQL);
                        commProcNode.Tag = new ConfigCommandText()
                        {
                            OwnerCommand = (ConfigCommand)configItem
                        };
                        commProcNode.ImageIndex = 6;
                        commProcNode.SelectedImageIndex = 6;
                    }
                }
                // The link folders below are tagged with ConfigObjectFolder.
                // ResetConfigObjectFolder fills them on expand, choosing what to list by
                // ContentType.
                TreeNode linksNode = node.Nodes.Add(WeldaRel.Properties.Resources.strLinkInConfig);
                linksNode.Tag = new ConfigObjectFolder()
                {
                    OwnerItem = configItem,
                    ContentType = FolderContentType.configLinks
                };
                linksNode.ImageIndex = 29;
                linksNode.SelectedImageIndex = 29;
                SetEmptySubItem(linksNode);
                // The properties-link folder is added only when the item has an extended
                // configurable type, because its content comes from the item's extended
                // properties.
                if (configItem.GetExtendedConfigurableType() != null)
                {
                    TreeNode extLinksNode = node.Nodes.Add(WeldaRel.Properties.Resources.strLinkInProperties);
                    extLinksNode.Tag = new ConfigObjectFolder()
                    {
                        OwnerItem = configItem,
                        ContentType = FolderContentType.extendedLinks
                    };
                    extLinksNode.ImageIndex = 30;
                    extLinksNode.SelectedImageIndex = 30;
                    SetEmptySubItem(extLinksNode);
                }
                TreeNode referalLinksNode = node.Nodes.Add(WeldaRel.Properties.Resources.strLinkFromObjects);
                referalLinksNode.Tag = new ConfigObjectFolder()
                {
                    OwnerItem = configItem,
                    ContentType = FolderContentType.referalLinks
                };
                referalLinksNode.ImageIndex = 31;
                referalLinksNode.SelectedImageIndex = 31;
                SetEmptySubItem(referalLinksNode);
                TreeNode menuNode = node.Nodes.Add(WeldaRel.Properties.Resources.strMenu);
                menuNode.Tag = new ConfigObjectFolder()
                {
                    OwnerItem = configItem,
                    ContentType = FolderContentType.menuLinks
                };
                menuNode.ImageIndex = 24;
                menuNode.SelectedImageIndex = 24;
                SetEmptySubItem(menuNode);
            }
        }

        /// <summary>
        /// Lists the items whose IDs are stored in a ConfigIDCollection, resolving each entry
        /// through GetConfigItem with the configuration manager.
        /// </summary>
        private void ResetConfigIDCollection(TreeNode node)
        {
            node.Nodes.Clear();
            ConfigIDCollection linkList = node.Tag as ConfigIDCollection;
            if (linkList == null)
                return;
            for (int i = 0; i < linkList.Count; i++)
            {
                ConfigItem item = linkList.GetConfigItem(i, _configManager);
                // An entry that does not resolve is still shown, labelled with its raw stored
                // value and warning icon 23. That node has no Tag, so it cannot be expanded,
                // opened or deleted.
                if (item == null)
                {
                    TreeNode nodeCollection = node.Nodes.Add(linkList[i].ToString());
                    nodeCollection.ImageIndex = 23;
                    nodeCollection.SelectedImageIndex = 23;
                }
                else
                {
                    TreeNode nodeCollection = node.Nodes.Add(item.GetDevelopmentName());
                    nodeCollection.Tag = item;
                    nodeCollection.ImageIndex = 21;
                    nodeCollection.SelectedImageIndex = 21;
                    if (!item.CanWrite)
                        nodeCollection.ForeColor = Color.Gray;
                    // Resolved entries get their full item structure. A collection of five IDs
                    // with one unresolved entry yields four expandable nodes and one warning leaf.
                    ResetConfigItem(nodeCollection);
                }
            }
        }

        /// <summary>
        /// Fills a link folder according to its ContentType, always working from the folder's
        /// OwnerItem. A Tag that is not a ConfigObjectFolder leaves the node untouched.
        /// </summary>
        private void ResetConfigObjectFolder(TreeNode node)
        {
            ConfigObjectFolder objectFolder = node.Tag as ConfigObjectFolder;
            if (objectFolder == null)
                return;
            node.Nodes.Clear();
            if (objectFolder.ContentType == FolderContentType.configLinks)
            {
                ConfigIDCollection[] collections = _configManager.GetConfigIdCollections(objectFolder.OwnerItem);
                ConfigItem[] items = _configManager.GetLinkedConfigItems(objectFolder.OwnerItem);
                // When there are neither collections nor linked items, the placeholder goes back,
                // so the folder still looks expandable. The referal and menu branches below leave
                // an empty folder with no children instead.
                if (collections.Length == 0 && items.Length == 0)
                {
                    SetEmptySubItem(node);
                }
                else
                {
                    for (int i = 0; i < collections.Length; i++)
                    {
                        TreeNode collNode = node.Nodes.Add(collections[i].DisplayName);
                        collNode.Tag = collections[i];
                        collNode.ImageIndex = 22;
                        collNode.SelectedImageIndex = 22;
                        // Collection nodes take the owner's write state, because the collection
                        // belongs to that item.
                        if (!(objectFolder.OwnerItem.CanWrite))
                            collNode.ForeColor = Color.Gray;
                        SetEmptySubItem(collNode);
                    }
                    for (int j = 0; j < items.Length; j++)
                    {
                        TreeNode linkedNode = node.Nodes.Add(items[j].DisplayName);
                        linkedNode.Tag = items[j];
                        linkedNode.ImageIndex = GetImageIndexOfConfigItem(items[j]);
                        linkedNode.SelectedImageIndex = linkedNode.ImageIndex;
                        if (!items[j].CanWrite)
                            linkedNode.ForeColor = Color.Gray;
                        SetEmptySubItem(linkedNode);
                    }
                }
            }
            else if (objectFolder.ContentType == FolderContentType.extendedLinks)
            {
                ConfigComponentPropertiesSet props = objectFolder.OwnerItem.GetExtendedConfigProperties();

                for (int i = 0; i < props.Count; i++)
                {
                    ConfigComponentProperty prop = props[i];
                    // A property holding an ID collection is wrapped in a new ConfigIDCollection
                    // bound to the owner and the property name, then filled at once.
                    if (prop.IsConfigIDCollection())
                    {
                        ConfigIDCollection collect = new ConfigIDCollection(prop.ConfigType, prop.PropertyName, objectFolder.OwnerItem);
                        TreeNode collNode = node.Nodes.Add(collect.DisplayName);
                        collNode.Tag = collect;
                        collNode.ImageIndex = 22;
                        collNode.SelectedImageIndex = 22;
                        ResetConfigIDCollection(collNode);
                    }
                    else if (prop.IsLink())
                    {
                        // A link property stores one item ID, and ValueAsInteger falls back to 0
                        // for a value it cannot read. An ID of 0 means no link. An ID of 42 is
                        // looked up with Find in the property's ConfigType, and a missing item
                        // adds no node.
                        int id = ValueUtils.ValueAsInteger(prop.GetValue(), 0);
                        if (id != 0)
                        {
                            ConfigItem item = _configManager.Find(prop.ConfigType, id);
                            if (item != null)
                            {
                                TreeNode linkNode = node.Nodes.Add(item.DisplayName);
                                linkNode.Tag = item;
                                linkNode.ImageIndex = GetImageIndexOfConfigItem(item);
                                linkNode.SelectedImageIndex = linkNode.ImageIndex;
                                ResetConfigItem(linkNode);
                            }
                        }
                    }
                }
            }
            else if (objectFolder.ContentType == FolderContentType.referalLinks)
            {
                ConfigItem[] items = _configManager.GetReferalConfigItems(objectFolder.OwnerItem);
                for (int i = 0; i < items.Length; i++)
                {
                    TreeNode refNode = node.Nodes.Add(items[i].GetDevelopmentName());
                    refNode.Tag = items[i];
                    refNode.ImageIndex = GetImageIndexOfConfigItem(items[i]);
                    refNode.SelectedImageIndex = refNode.ImageIndex;
                    if (!items[i].CanWrite)
                        refNode.ForeColor = Color.Gray;
                    SetEmptySubItem(refNode);
                }
            }
            else if (objectFolder.ContentType == FolderContentType.menuLinks)
            {
                ConfigMenuItem[] items = _configManager.GetMenuItemsOfConfigObject(objectFolder.OwnerItem);
                for (int i = 0; i < items.Length; i++)
                {
                    TreeNode menuLinkNode = node.Nodes.Add(items[i].GetDevelopmentName());
                    menuLinkNode.Tag = items[i];
                    menuLinkNode.ImageIndex = GetImageIndexOfConfigItem(items[i]);
                    menuLinkNode.SelectedImageIndex = menuLinkNode.ImageIndex;
                    if (!items[i].CanWrite)
                        menuLinkNode.ForeColor = Color.Gray;
                    SetEmptySubItem(menuLinkNode);
                }
            }
        }

        /// <summary>
        /// Lists the connector's commands for the folder's method. Precondition: the folder sits
        /// directly under a connector node, as ResetConnector builds it; otherwise the cast of
        /// node.Parent.Tag fails.
        /// </summary>
        private void ResetConfigCommandMethodFolder(TreeNode node)
        {
            int connID = ((ConfigDataConnector)node.Parent.Tag).ID;
            ConfigCommandMethodFolder commandFolder = (ConfigCommandMethodFolder)node.Tag;
            ConfigCommand[] items = _configManager.GetCommands(connID, commandFolder.Method);
            node.Nodes.Clear();
            // An empty result, such as after the last command of this method is deleted, keeps a
            // placeholder instead of removing the folder.
            if (items.Length == 0)
            {
                SetEmptySubItem(node);
            }
            else
            {
                for (int i = 0; i < items.Length; i++)
                {

                    TreeNode commandNode = node.Nodes.Add(items[i].GetDevelopmentName());
                    // The icon follows the folder's method, not each command's own, through
                    // GetImageIndexByCommandMethod.
                    commandNode.ImageIndex = GetImageIndexByCommandMethod(commandFolder.Method);
                    commandNode.SelectedImageIndex = commandNode.ImageIndex;
                    commandNode.Tag = items[i];
                    if (!items[i].CanWrite)
                        commandNode.ForeColor = Color.Gray;
                    ResetConfigItem(commandNode);
                }
            }
        }

        /// <summary>
        /// Central dispatcher called on every expand. It picks a builder by the Tag's type, and a
        /// null Tag, as on placeholders and the testing folder, does nothing.
        /// </summary>
        private void ResetNode(TreeNode node)
        {
            if (node.Tag == null)
                return;
            // IsSubclassOf matches only derived types, so a Tag whose type is exactly ConfigItem
            // is not handled by this branch.
            if (node.Tag.GetType().IsSubclassOf(typeof(ConfigItem)))
            {
                ResetConfigItem(node);
            }
            else if (node.Tag.GetType().Equals(typeof(ConfigObjectFolder)))
            {
                ResetConfigObjectFolder(node);
            }
            else if (node.Tag.GetType().Equals(typeof(ConfigIDCollection)))
            {
                ResetConfigIDCollection(node);
            }
            else if (node.Tag.GetType().Equals(typeof(ConfigCommandMethodFolder)))
            {
                ResetConfigCommandMethodFolder(node);
            }
            else if (node.Tag.GetType().Equals(typeof(ConfigCategoryNode)))
            {
                // The data root is rebuilt only when it has no children or its first child is the
                // tag-less placeholder that AfterCollapse leaves. The menus root is rebuilt on
                // every expand.
                if (((ConfigCategoryNode)node.Tag).Type == CategoryType.data && (node.Nodes.Count == 0 || node.Nodes[0].Tag == null))
                    ResetData();
                else if (((ConfigCategoryNode)node.Tag).Type == CategoryType.menus)
                    ResetMenuApplication();
            }
            else if (ReflectionUtils.InterfaceImplemented(node.Tag.GetType(), typeof(IConfigItemCollection)))
            {
                // The exact-type tests above run first, so only a Tag matching none of them is
                // treated as an item collection.
                ResetCollectionItems(node);
            }
            else if (node.Tag.GetType().Equals(typeof(GingerObjectCategoryNode)))
            {
                ResetCategoryMenu(node);
            }
        }

        /// <summary>
        /// Builds only the controls. No configuration is read until ResetTreeView is called.
        /// </summary>
        public ConfigurationTreeViewControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the control to an application manager and rebuilds all seven roots: assemblies,
        /// connectors, data, services, components, scripts and the application menu. The rebuild
        /// button calls it again with the stored manager.
        /// </summary>
        public void ResetTreeView(GingerAppManager appManager)
        {
            _appManager = appManager;
            _configManager = appManager.ConfigManager;
            // BeginUpdate and EndUpdate keep the tree from repainting while the roots are rebuilt.
            // Clearing the nodes also drops any expansion and selection.
            treeView1.BeginUpdate();
            treeView1.Nodes.Clear();

            _nodeAssemblies = treeView1.Nodes.Add(WeldaRel.Properties.Resources.strAssemblies);
            _nodeAssemblies.Tag = _configManager.Assemblies;
            _nodeAssemblies.ImageIndex = 0;
            _nodeAssemblies.SelectedImageIndex = 0;
            ResetCollectionItems(_nodeAssemblies);
            _nodeConnectors = treeView1.Nodes.Add(WeldaRel.Properties.Resources.strConnectionsAndCommands);
            _nodeConnectors.Tag = _configManager.DataConnectors;
            _nodeConnectors.ImageIndex = 1;
            _nodeConnectors.SelectedImageIndex = 1;

            ResetCollectionItems(_nodeConnectors);
            // The data and menu roots are tagged with ConfigCategoryNode markers instead of
            // collections, because their children are folders built by ResetData and
            // ResetMenuApplication.
            _nodeData = treeView1.Nodes.Add(WeldaRel.Properties.Resources.strData);
            _nodeData.Tag = new ConfigCategoryNode()
            {
                Type = CategoryType.data
            };
            _nodeData.ImageIndex = 16;
            _nodeData.SelectedImageIndex = 16;

            ResetData();
            _nodeServices = treeView1.Nodes.Add(WeldaRel.Properties.Resources.strServices);
            _nodeServices.Tag = _configManager.Services;
            _nodeServices.ImageIndex = 25;
            _nodeServices.SelectedImageIndex = 25;

            ResetCollectionItems(_nodeServices);
            _nodeComponents = treeView1.Nodes.Add(WeldaRel.Properties.Resources.strComponents);
            _nodeComponents.Tag = _configManager.Components;
            _nodeComponents.ImageIndex = 5;
            _nodeComponents.SelectedImageIndex = 5;

            ResetCollectionItems(_nodeComponents);
            _nodeScript = treeView1.Nodes.Add(WeldaRel.Properties.Resources.strScripts);
            _nodeScript.Tag = _configManager.Scripts;
            _nodeScript.ImageIndex = 6;
            _nodeScript.SelectedImageIndex = 6;
            ResetCollectionItems(_nodeScript);

            // The menu root label joins the application and menu resource strings with a space.
            _nodeMenu = treeView1.Nodes.Add(WeldaRel.Properties.Resources.strApplication + " " + WeldaRel.Properties.Resources.strMenu);
            _nodeMenu.Tag = new ConfigCategoryNode()
            {
                Type = CategoryType.menus
            };
            _nodeMenu.ImageIndex = 7;
            _nodeMenu.SelectedImageIndex = 7;
            ResetMenuApplication();

            treeView1.EndUpdate();
        }

        /// <summary>
        /// Runs on a double-click or the Properties menu and picks an action by Tag type. Item
        /// nodes open the properties view, ID collections open the collection editor, command text
        /// nodes open the command editor, and EditorType entries open the SQL or table editor.
        /// </summary>
        private void PerfomAction(TreeNode node)
        {
            if (node == null)
                return;
            if (node.Tag == null)
                return;
            if (node.Tag.GetType().IsSubclassOf(typeof(ConfigItem)))
            {
                _appManager.ViewConfigItemProperties((ConfigItem)node.Tag);
            }
            else if (node.Tag.GetType().Equals(typeof(ConfigIDCollection)))
            {
                ConfigIDCollection linkList = (ConfigIDCollection)node.Tag;
                // The editor receives the owning item and the property name, so it edits the
                // property on that item rather than this ConfigIDCollection instance.
                _appManager.VisualComponentsManager.ShowConfigItemsCollectionEditor(linkList.Owner, linkList.PropertyName);
            }
            else if (node.Tag.GetType().Equals(typeof(ConfigCommandText)))
            {
                ConfigCommandText committxt = (ConfigCommandText)node.Tag;
                _appManager.VisualComponentsManager.ShowCommandEditor(committxt.OwnerCommand);
            }
            else if (node.Tag.GetType().Equals(typeof(EditorType)))
            {
                // EditorType entries are created only under connector nodes, so the parent's Tag
                // is a ConfigDataConnector. GetDataConnector turns its ID into the runtime
                // connector that the editor works on.
                EditorType etype = (EditorType)node.Tag;
                if (etype == EditorType.update)
                {
                    ConfigDataConnector conn = node.Parent.Tag as ConfigDataConnector;
                    // The SQL editor opens with empty query text.
                    _appManager.VisualComponentsManager.ShowEditorSQL(_appManager.GetDataConnector(conn.ID), string.Empty);
                }
                else if (etype == EditorType.select)
                {
                    ConfigDataConnector conn = node.Parent.Tag as ConfigDataConnector;
                    _appManager.SelectEditTableDB(_appManager.GetDataConnector(conn.ID));
                }
            }
        }

        /// <summary>
        /// Deletes the configuration item shown by a node. Nodes without an item Tag are ignored.
        /// </summary>
        private void PerfomDelete(TreeNode node)
        {
            if (node == null)
                return;
            if (node.Tag == null)
                return;
            if (node.Tag.GetType().IsSubclassOf(typeof(ConfigItem)))
            {
                // The parent is captured before the delete call. The node is removed only when
                // DeleteItem reports success, and other nodes showing the same item stay until
                // their branch is rebuilt.
                TreeNode parentNode = node.Parent;
                if (_configManager.DeleteItem((ConfigItem)node.Tag))
                    parentNode.Nodes.Remove(node);
            }
        }

        /// <summary>
        /// True only for a node whose Tag is a ConfigItem subtype that the current configuration
        /// cannot write; these are the gray nodes.
        /// </summary>
        private bool CanCopyToCurrent(TreeNode node)
        {
            if (node == null)
                return false;
            if (node.Tag == null)
                return false;
            return node.Tag.GetType().IsSubclassOf(typeof(ConfigItem)) && !((ConfigItem)node.Tag).CanWrite;
        }

        /// <summary>
        /// Imports a read-only item into the current configuration through ImportConfigItem. The
        /// tree is not rebuilt here, so the change shows after a later expand or a rebuild.
        /// </summary>
        private void PerfomCopyToCurrent(TreeNode node)
        {
            if (node == null)
                return;
            if (node.Tag == null)
                return;
            if (node.Tag.GetType().IsSubclassOf(typeof(ConfigItem)))
            {
                _appManager.ConfigManager.ImportConfigItem((ConfigItem)node.Tag);
            }
        }

        /// <summary>
        /// Wired to NodeMouseDoubleClick in InitializeComponent.
        /// </summary>
        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            PerfomAction(e.Node);
        }

        /// <summary>
        /// Rebuilds the whole tree with the manager already stored, so it needs an earlier
        /// ResetTreeView call.
        /// </summary>
        private void tsbRebuild_Click(object sender, EventArgs e)
        {
            ResetTreeView(_appManager);
        }

        /// <summary>
        /// Runs before each expand, not just the first, so every expand reloads the node's children
        /// from the configuration.
        /// </summary>
        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            ResetNode(e.Node);
        }

        private void treeView1_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // Collapsing drops the loaded children and puts the placeholder back, so the next
            // expand rebuilds the branch from the configuration. This collapse/expand pair is also
            // how RefillAndFindCollection and RefillAndFindItem refresh a branch. A node without
            // a Tag cannot be rebuilt by ResetNode, so it keeps its children.
            if (e.Node.Tag == null)
                return;
            e.Node.Nodes.Clear();
            SetEmptySubItem(e.Node);
        }

        private TreeNode FindItemInNode(TreeNode node, ConfigItem item)
        {
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                if (item.Equals(node.Nodes[i].Tag))
                    return node.Nodes[i];
                TreeNode findNode = FindItemInNode(node.Nodes[i], item);
                if (findNode != null)
                    return findNode;
            }
            return null;
        }

        /// <summary>
        /// Reloads a collection branch and selects the node for a given item. An empty node is
        /// filled directly and then expanded. A filled node is collapsed and expanded, which relies
        /// on the AfterCollapse and BeforeExpand handlers to rebuild it.
        /// </summary>
        private void RefillAndFindCollection(TreeNode collectionNode, ConfigItem item)
        {
            if (collectionNode.Nodes.Count == 0)
            {
                ResetCollectionItems(collectionNode);
                collectionNode.Expand();
            }
            else
            {
                collectionNode.Collapse();
                collectionNode.Expand();
            }
            // Only direct children are searched, and the first child whose Tag equals the item
            // becomes the tree's selected node.
            foreach (TreeNode node in collectionNode.Nodes)
            {
                if (node.Tag.Equals(item))
                {
                    treeView1.SelectedNode = node;
                    break;
                }
            }
        }

        private void RefillAndFindItem(TreeNode itemNode, ConfigItem item)
        {
            if (itemNode.Nodes.Count == 0)
            {
                ResetConfigItem(itemNode);
                itemNode.Expand();
            }
            else
            {
                itemNode.Collapse();
                itemNode.Expand();
            }
            TreeNode findNode = FindItemInNode(itemNode, item);
            if (findNode == null)
                return;
            if (!(findNode.Parent.IsExpanded))
                findNode.Parent.Expand();
        }

        /// <summary>
        /// CreateConfigItemDialog returns null when no item was created. Otherwise the assemblies
        /// branch is reloaded, the new item selected, and its properties opened. The handlers that
        /// follow use the same pattern with other item types and roots.
        /// </summary>
        private void menuAssemblies_Click(object sender, EventArgs e)
        {
            ConfigItem assembly = _appManager.CreateConfigItemDialog(typeof(ConfigAssembly), null);
            if (assembly == null)
                return;
            RefillAndFindCollection(_nodeAssemblies, assembly);
            _appManager.ViewConfigItemProperties(assembly);
        }

        private void menuConnector_Click(object sender, EventArgs e)
        {
            // Same pattern for a new data connector, reloading the connectors root.
            ConfigItem conn = _appManager.CreateConfigItemDialog(typeof(ConfigDataConnector), null);
            if (conn == null)
                return;
            RefillAndFindCollection(_nodeConnectors, conn);
            _appManager.ViewConfigItemProperties(conn);
        }

        private TreeNode findDataConnectorNode(int connectorID)
        {
            foreach (TreeNode node in _nodeConnectors.Nodes)
            {
                if (connectorID.Equals(node.Tag))
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// After a new command is created, rebuilds the structure of its connector's node and
        /// expands the method folder matching the command's method.
        /// </summary>
        private void menuCommand_Click(object sender, EventArgs e)
        {
            ConfigItem comm = _appManager.CreateConfigItemDialog(typeof(ConfigCommand), null);
            if (comm == null)
                return;
            int dcID = ((ConfigCommand)comm).DataConnectorID;
            for (int iConn = 0; iConn < _nodeConnectors.Nodes.Count; iConn++)
            {
                // Connector nodes are matched by their ID, so the command's DataConnectorID
                // decides which branch is rebuilt. If no connector node matches, the tree stays as
                // it was.
                if (_nodeConnectors.Nodes[iConn].Tag != null && ((ConfigDataConnector)_nodeConnectors.Nodes[iConn].Tag).ID == dcID)
                {
                    TreeNode connNode = _nodeConnectors.Nodes[iConn];
                    ResetConnector(connNode);  //сброс узлов навигации коннектора
                    for (int i = 0; i < connNode.Nodes.Count; i++)
                    {
                        // Expanding the matching folder runs ResetNode on it, which lists the new
                        // command with the others of that method.
                        if (connNode.Nodes[i].Tag is ConfigCommandMethodFolder && ((ConfigCommandMethodFolder)connNode.Nodes[i].Tag).Method == ((ConfigCommand)comm).Method)
                        {
                            connNode.Nodes[i].Expand();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a new document: the data folders are rebuilt and the documents folder is
        /// reloaded and searched for the new item.
        /// </summary>
        private void menuDocument_Click(object sender, EventArgs e)
        {
            ConfigItem doc = _appManager.CreateConfigItemDialog(typeof(ConfigDocument), null);
            if (doc == null)
                return;
            // ResetData rebuilds all eight data folders first. The loop then finds the right
            // folder by comparing its Tag with the collection, and RefillAndFindCollection selects
            // the new item in it.
            ResetData();
            for (int i = 0; i < _nodeData.Nodes.Count; i++)
            {
                if (_configManager.Documents.Equals(_nodeData.Nodes[i].Tag))
                {

                    RefillAndFindCollection(_nodeData.Nodes[i], doc);
                    break;
                }
            }
            _appManager.ViewConfigItemProperties(doc);
        }

        private void menuTable_Click(object sender, EventArgs e)
        {
            // Same flow as the document handler, for the table controllers folder.
            ConfigItem table = _appManager.CreateConfigItemDialog(typeof(ConfigDataTableController), null);
            if (table == null)
                return;
            ResetData();
            for (int i = 0; i < _nodeData.Nodes.Count; i++)
            {
                if (_configManager.DataTableControllers.Equals(_nodeData.Nodes[i].Tag))
                {

                    RefillAndFindCollection(_nodeData.Nodes[i], table);
                    break;
                }
            }
            _appManager.ViewConfigItemProperties(table);
        }

        private void menuReferenceBook_Click(object sender, EventArgs e)
        {
            // Same flow, for the reference books folder.
            ConfigItem book = _appManager.CreateConfigItemDialog(typeof(ConfigReferenceBook), null);
            if (book == null)
                return;
            ResetData();
            for (int i = 0; i < _nodeData.Nodes.Count; i++)
            {
                if (_configManager.ReferenceBooks.Equals(_nodeData.Nodes[i].Tag))
                {
                    RefillAndFindCollection(_nodeData.Nodes[i], book);
                    break;
                }
            }
            _appManager.ViewConfigItemProperties(book);
        }

        private void menuEntity_Click(object sender, EventArgs e)
        {
            // Same flow, for the entities folder. The new item is a ConfigEntityInfo despite the
            // local variable name.
            ConfigItem book = _appManager.CreateConfigItemDialog(typeof(ConfigEntityInfo), null);
            if (book == null)
                return;
            ResetData();
            for (int i = 0; i < _nodeData.Nodes.Count; i++)
            {
                if (_configManager.Entities.Equals(_nodeData.Nodes[i].Tag))
                {
                    RefillAndFindCollection(_nodeData.Nodes[i], book);
                    break;
                }
            }
            _appManager.ViewConfigItemProperties(book);
        }

        private void menuService_Click(object sender, EventArgs e)
        {
            // Services live under their own root, so no data rebuild is needed. The services root
            // is reloaded directly.
            ConfigItem book = _appManager.CreateConfigItemDialog(typeof(ConfigService), null);
            if (book == null)
                return;
            RefillAndFindCollection(_nodeServices, book);
            _appManager.ViewConfigItemProperties(book);
        }

        private void menuComponent_Click(object sender, EventArgs e)
        {
            // Components also live under their own root, which is reloaded directly.
            ConfigItem book = _appManager.CreateConfigItemDialog(typeof(ConfigGingerComponent), null);
            if (book == null)
                return;
            RefillAndFindCollection(_nodeComponents, book);
            _appManager.ViewConfigItemProperties(book);
        }

        private void menuMenuItem_Click(object sender, EventArgs e)
        {
            ConfigItem menu = _appManager.CreateConfigItemDialog(typeof(ConfigMenuItem), null);
            if (menu == null)
                return;
            // Rebuilds the menu root from the top-level menu items, with parent ID 0. This
            // replaces the category folders ResetMenuApplication puts there, until the menu root
            // is next expanded.
            ResetMenu(_nodeMenu, 0);
            _appManager.ViewConfigItemProperties(menu);
        }

        private void menuProperties_Click(object sender, EventArgs e)
        {
            // Acts on the tree's selected node, the same dispatch as a double-click.
            PerfomAction(treeView1.SelectedNode);
        }

        private void menuRelations_Click(object sender, EventArgs e)
        {
        }

        private void menuDelete_Click(object sender, EventArgs e)
        {
            // Deletes the item of the tree's selected node through PerfomDelete.
            PerfomDelete(treeView1.SelectedNode);
        }

        /// <summary>
        /// True when the selected node's Tag derives from ConfigItem. The context menu uses this to
        /// decide which entries to enable.
        /// </summary>
        private bool SelectedNodeIsConfigItem()
        {
            if (treeView1.SelectedNode == null)
                return false;
            if (treeView1.SelectedNode.Tag == null)
                return false;
            return treeView1.SelectedNode.Tag.GetType().IsSubclassOf(typeof(ConfigItem));
        }

        /// <summary>
        /// Enables the item commands only when an item node is selected. Copying is further limited
        /// to items the current configuration cannot write.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (SelectedNodeIsConfigItem())
            {
                mnuCopyToCurrentConfig.Enabled = CanCopyToCurrent(treeView1.SelectedNode);
                menuDelete.Enabled = true;
                menuRelations.Enabled = true;
                menuProperties.Enabled = true;
                copyIDToClipboard.Enabled = true;
            }
            else
            {
                mnuCopyToCurrentConfig.Enabled = false;
                menuDelete.Enabled = false;
                menuRelations.Enabled = false;
                menuProperties.Enabled = false;
                copyIDToClipboard.Enabled = false;
            }
        }

        private void mnuCopyToCurrentConfig_Click(object sender, EventArgs e)
        {
            // Copies the selected read-only item into the current configuration.
            PerfomCopyToCurrent(treeView1.SelectedNode);
        }

        private void fieldToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same flow as the other data handlers, for the data fields folder.
            ConfigItem dfield = _appManager.CreateConfigItemDialog(typeof(ConfigDataField), null);
            if (dfield == null)
                return;
            ResetData();
            for (int i = 0; i < _nodeData.Nodes.Count; i++)
            {
                if (_configManager.DataFields.Equals(_nodeData.Nodes[i].Tag))
                {

                    RefillAndFindCollection(_nodeData.Nodes[i], dfield);
                    break;
                }
            }
            _appManager.ViewConfigItemProperties(dfield);
        }

        private void scriptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Scripts have their own root, which is reloaded directly.
            ConfigItem book = _appManager.CreateConfigItemDialog(typeof(ConfigScript), null);
            if (book == null)
                return;
            RefillAndFindCollection(_nodeScript, book);
            _appManager.ViewConfigItemProperties(book);
        }

        /// <summary>
        /// Saves the developer configuration. It can first offer to raise the required application
        /// version, then writes the configuration dataset to its source, a file or a data adapter
        /// depending on ProjectSourceType.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // The version prompt is skipped when NoCheckVersion is set.
            if (_appManager.ConfigManager.NoCheckVersion == false)
            {
                string verRequired = _appManager.ConfigDeveloper.ConfigManager.RequiedApplicationVersion;
                string verCurrent = Application.ProductVersion;
                // The prompt appears only when the running product name equals the configured
                // required name and IsVersionMore(current, required) holds. Answering Yes stores
                // the running version as the new requirement.
                if (Application.ProductName.Equals(_appManager.ConfigDeveloper.ConfigManager.RequiedApplicationName) && GinUtils.IsVersionMore(verCurrent, verRequired))
                {
                    if (MessageBox.Show("Текущая версия " + verCurrent + ", прописанная в конфигурации " + verRequired + ". Обновить требуемую версию?", "Подтвердите", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                        _appManager.ConfigDeveloper.SetRequiedApplicationVersion(verCurrent);
                }
            }


            if (_appManager.ConfigDeveloper.ProjectSourceType == ConfigSourceType.File)
            {
                try
                {
                    // A file project is written as XML without schema to ProjectSourceAdress.
                    _appManager.ConfigDeveloper.ConfigDataSet.WriteXml(_appManager.ConfigDeveloper.ProjectSourceAdress, XmlWriteMode.IgnoreSchema);
                }
                catch (Exception ex)
                {
                    _appManager.SendMessage(ex.Message, "Configurator", MessageLevel.error, false, false);
                    return;
                }
                // AcceptChanges runs only after a successful write and marks every row as
                // unchanged.
                _appManager.ConfigDeveloper.ConfigDataSet.AcceptChanges();
            }
            else if (_appManager.ConfigDeveloper.ProjectSourceType == ConfigSourceType.Database)
            {
                // Database and repository sources both hand the dataset to the adapter's
                // SaveChanges.
                _appManager.ConfigDeveloper.ConfigDataAdapter.SaveChanges(_appManager.ConfigDeveloper.ConfigDataSet);
            }
            else if (_appManager.ConfigDeveloper.ProjectSourceType == ConfigSourceType.Reporitory)
            {
                _appManager.ConfigDeveloper.ConfigDataAdapter.SaveChanges(_appManager.ConfigDeveloper.ConfigDataSet);
            }
            // Shown after every branch except a failed file write, including when the source type
            // matches none of the three branches.
            MessageBox.Show("Изменения записаны");
        }

        /// <summary>
        /// Asks the data adapter for scripts that the configuration tables need and opens each one
        /// in a script editor. An empty list shows "OK". File projects are not checked.
        /// </summary>
        private void toolStripButtonCheckConfig_Click(object sender, EventArgs e)
        {
            if (_appManager.ConfigDeveloper.ProjectSourceType == ConfigSourceType.File)
            {
                MessageBox.Show("Для проекта в файле проверки таблиц не требуется");
            }
            else
            {
                string[] scripts = _appManager.ConfigDeveloper.ConfigDataAdapter.GetConfigScripts(_appManager.ConfigDeveloper.ConfigDataSet);
                if (scripts.Length == 0)
                    MessageBox.Show("OK");
                else
                {
                    for (int i = 0; i < scripts.Length; i++)
                    {
                        _appManager.VisualComponentsManager.ShowScriptEditor(scripts[i]);
                    }
                }
            }

        }

        private void inplaceEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same flow as the other data handlers, for the in-place editors folder.
            ConfigItem inEdit = _appManager.CreateConfigItemDialog(typeof(ConfigInEditItem), null);
            if (inEdit == null)
                return;
            ResetData();
            for (int i = 0; i < _nodeData.Nodes.Count; i++)
            {
                if (_configManager.InPlaceEditors.Equals(_nodeData.Nodes[i].Tag))
                {
                    RefillAndFindCollection(_nodeData.Nodes[i], inEdit);
                    break;
                }
            }
            _appManager.ViewConfigItemProperties(inEdit);
        }

        /// <summary>
        /// Opens the configuration properties dialog. When it reports a change, the properties are
        /// read back and the configuration is saved through the save button's handler.
        /// </summary>
        private void tsbConfigProperties_Click(object sender, EventArgs e)
        {
            if (_appManager.ConfigDeveloper != null)
            {
                if (ConfigControlUtils.EditConfigurationProperties(_appManager.ConfigDeveloper))
                {
                    _appManager.ConfigDeveloper.RetriveConfigurationProperties();
                    toolStripButton1_Click(sender, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Adds an image resource picked in a dialog as a new configuration item, unless an
        /// embedded resource with the same assembly, resource and key names already exists.
        /// </summary>
        private void tsbAddResource_Click(object sender, EventArgs e)
        {
            ConfigImageResource resource;
            if (ConfigControlUtils.SelectImageResource(out resource))
            {
                foreach (ConfigImageResource res in _appManager.ConfigManager.ImageResources.GetItems())
                {
                    // All three names must match, and only entries whose Source is Embbeded are
                    // compared, so a matching entry with another source does not block the add.
                    if (res.Source == ImageSource.Embbeded)
                        if (resource.AssemblyName.Equals(res.AssemblyName))
                            if (resource.ResourceName.Equals(res.ResourceName))
                                if (resource.KeyName.Equals(res.KeyName))
                                {
                                    MessageBox.Show("This resource already exists");
                                    return;
                                }
                }
                // The context passes the resource fields to NewItem. The display name is the key
                // name, a space and the assembly name: key "Logo" in assembly "App" gives "Logo
                // App".
                GingerContext context = new GingerContext();
                context.Add("AssemblyName", resource.AssemblyName);
                context.Add("ResourceName", resource.ResourceName);
                context.Add("KeyName", resource.KeyName);
                context.Add("DisplayName", resource.KeyName + " " + resource.AssemblyName);
                ConfigImageResource newResource = _appManager.ConfigManager.NewItem(typeof(ConfigImageResource), context) as ConfigImageResource;
                if (newResource == null)
                    return;
                // The display name is shown only when Save succeeds. The tree itself is not
                // refreshed here.
                if (newResource.Save())
                {
                    MessageBox.Show(newResource.DisplayName);
                }
            }
        }

        /// <summary>
        /// Merges an XML configuration file into the developer configuration and refills the
        /// configuration from the merged data. The tree is not rebuilt here.
        /// </summary>
        private void tsbLoadConfigFromFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "XML files|*.xml";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // The file is read into a fresh dataset from ProduceConfigDataSet, so it has the
                // configuration's table layout before the merge.
                DataSet ds = _appManager.ConfigDeveloper.ConfigManager.ProduceConfigDataSet();
                ds.ReadXml(ofd.FileName);
                _appManager.ConfigDeveloper.MergeConfigurations(ds);
                _appManager.ConfigDeveloper.FillConfiguration();
            }
            ofd.Dispose();
        }

        /// <summary>
        /// Exports the configuration to an XML file chosen by the user.
        /// </summary>
        private void tsbExportConfigFile_Click(object sender, EventArgs e)
        {
            // For a configuration with a parent, the user can choose the full export from
            // ExportConfigDataSet. After that file is written, the method returns.
            if (_appManager.ConfigDeveloper.ConfigManager.HasParent && MessageBox.Show("Конфигурация является дочерней. Выгрузить полную версию?", "Выбор проекта", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = "Configuration dataset|*.xml";
                    sfd.DefaultExt = ".xml";
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        _appManager.ConfigDeveloper.ConfigManager.ExportConfigDataSet().WriteXml(sfd.FileName);
                        return;
                    }
                }
            }
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "Configuration dataset|*.xml";
                sfd.DefaultExt = ".xml";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // Otherwise a copy of the developer dataset made by DataUtils.CopyDataSet is
                    // written, and the live dataset itself is not used.
                    DataUtils.CopyDataSet(_appManager.ConfigDeveloper.ConfigDataSet).WriteXml(sfd.FileName);
                }
            }
        }

        /// <summary>
        /// Puts the selected item's ID on the clipboard as decimal text. The context menu enables
        /// this entry only while an item node is selected.
        /// </summary>
        private void copyIDToClipboard_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode == null)
                return;
            if (treeView1.SelectedNode.Tag.GetType().IsSubclassOf(typeof(ConfigItem)))
            {
                Clipboard.SetText(((ConfigItem)treeView1.SelectedNode.Tag).ID.ToString());
            }
        }

        private void menuPresentation_Click(object sender, EventArgs e)
        {
            // Same flow as the other data handlers, for the presentations folder.
            ConfigItem dataPresent = _appManager.CreateConfigItemDialog(typeof(ConfigDataPresentation), null);
            if (dataPresent == null)
                return;
            ResetData();
            for (int i = 0; i < _nodeData.Nodes.Count; i++)
            {
                if (_configManager.DataPresentations.Equals(_nodeData.Nodes[i].Tag))
                {
                    RefillAndFindCollection(_nodeData.Nodes[i], dataPresent);
                    break;
                }
            }
            _appManager.ViewConfigItemProperties(dataPresent);
        }

        private void menuList_Click(object sender, EventArgs e)
        {
            // Same flow, for the lists folder.
            ConfigItem dataList = _appManager.CreateConfigItemDialog(typeof(ConfigDataListController), null);
            if (dataList == null)
                return;
            ResetData();
            for (int i = 0; i < _nodeData.Nodes.Count; i++)
            {
                if (_configManager.DataListControllers.Equals(_nodeData.Nodes[i].Tag))
                {
                    RefillAndFindCollection(_nodeData.Nodes[i], dataList);
                    break;
                }
            }
            _appManager.ViewConfigItemProperties(dataList);
        }

        /// <summary>
        /// Marker values for ConfigCategoryNode. Assemblies and connectors both have the value 1,
        /// so data is 2 and menus is 6. ResetNode reads only data and menus.
        /// </summary>
        private enum CategoryType
        {
            assemblies = 1,
            connectors = 1,
            data,
            services,
            components,
            scripts,
            menus
        }

        /// <summary>
        /// Tag values for a connector's editor entries: update opens the SQL editor, and select
        /// opens the table editor.
        /// </summary>
        private enum EditorType
        {
            update,
            select
        }

        /// <summary>
        /// What a ConfigObjectFolder lists: the owner's own links, links held in its extended
        /// properties, items that refer to it, or the menu items that reference it.
        /// </summary>
        private enum FolderContentType
        {
            configLinks,
            extendedLinks,
            referalLinks,
            menuLinks
        }

        /// <summary>
        /// Tag for a lazy link folder. ResetConfigObjectFolder fills it from OwnerItem according to
        /// ContentType.
        /// </summary>
        private class ConfigObjectFolder
        {
            public ConfigItem OwnerItem { get; set; }
            public FolderContentType ContentType { get; set; }
        }

        /// <summary>
        /// Tag for a command's text entry. PerfomAction opens the command editor for OwnerCommand.
        /// </summary>
        private class ConfigCommandText
        {
            public ConfigCommand OwnerCommand { get; set; }
        }

        /// <summary>
        /// Tag for a connector's method folder. The connector itself is read from the parent node's
        /// Tag.
        /// </summary>
        private class ConfigCommandMethodFolder
        {
            public CommandMethod Method { get; set; }
        }

        /// <summary>
        /// Tag for the data and menu roots, telling ResetNode which folder set to rebuild.
        /// </summary>
        private class ConfigCategoryNode
        {
            public CategoryType Type { get; set; }
        }

        /// <summary>
        /// Tag for an application-menu category folder, filled by ResetCategoryMenu.
        /// </summary>
        private class GingerObjectCategoryNode
        {
            public GingerObjectCategory Category { get; set; }
        }

        /// <summary>
        /// Releases the designer container, and with it the context menu and image list, before the
        /// base control disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer setup for the toolbar, the add-item drop-down, the tree, the context menu and
        /// the image list. The icon numbers used throughout the class are positions in imageList1
        /// set here, for example 21 element.png, 23 warning.png and 24 folder.png, so reordering
        /// these images changes every node icon.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationTreeViewControl));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbAddNewItemMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuAssemblies = new System.Windows.Forms.ToolStripMenuItem();
            this.menuConnector = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCommand = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.fieldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inplaceEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTable = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPresentation = new System.Windows.Forms.ToolStripMenuItem();
            this.menuReferenceBook = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEntity = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuService = new System.Windows.Forms.ToolStripMenuItem();
            this.menuComponent = new System.Windows.Forms.ToolStripMenuItem();
            this.scriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRebuild = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCheckConfig = new System.Windows.Forms.ToolStripButton();
            this.tsbConfigProperties = new System.Windows.Forms.ToolStripButton();
            this.tsbAddResource = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbLoadConfigFromFile = new System.Windows.Forms.ToolStripButton();
            this.tsbExportConfigFile = new System.Windows.Forms.ToolStripButton();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.copyIDToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRelations = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCopyToCurrentConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.menuList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[] { tsbAddNewItemMenu, toolStripSeparator1, tsbRebuild, toolStripButton1, toolStripButtonCheckConfig, tsbConfigProperties, tsbAddResource, toolStripSeparator2, tsbLoadConfigFromFile, tsbExportConfigFile });
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new Size(366, 25);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";

            tsbAddNewItemMenu.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tsbAddNewItemMenu.DropDownItems.AddRange(new ToolStripItem[] { menuAssemblies, menuConnector, menuCommand, toolStripMenuItem1, fieldToolStripMenuItem, inplaceEditorToolStripMenuItem, menuDocument, menuList, menuTable, menuPresentation, menuReferenceBook, menuEntity, toolStripMenuItem2, menuService, menuComponent, scriptToolStripMenuItem, toolStripMenuItem3, menuMenuItem });
            tsbAddNewItemMenu.Image = ((Image)(resources.GetObject("tsbAddNewItemMenu.Image")));
            tsbAddNewItemMenu.ImageTransparentColor = Color.Magenta;
            tsbAddNewItemMenu.Name = "tsbAddNewItemMenu";
            tsbAddNewItemMenu.Size = new Size(72, 22);
            tsbAddNewItemMenu.Text = "Добавить";
            //
            // menuAssemblies
            //
            menuAssemblies.Name = "menuAssemblies";
            menuAssemblies.Size = new Size(180, 22);
            menuAssemblies.Text = "Сборку";
            menuAssemblies.Click += new EventHandler(menuAssemblies_Click);
            //
            // menuConnector
            //
            menuConnector.Name = "menuConnector";
            menuConnector.Size = new Size(180, 22);
            menuConnector.Text = "Коннектор";
            menuConnector.Click += new EventHandler(menuConnector_Click);
            //
            // menuCommand
            //
            menuCommand.Name = "menuCommand";
            menuCommand.Size = new Size(180, 22);
            menuCommand.Text = "Команда";
            menuCommand.Click += new EventHandler(menuCommand_Click);
            //
            // toolStripMenuItem1
            //
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new Size(177, 6);
            //
            // fieldToolStripMenuItem
            //
            fieldToolStripMenuItem.Name = "fieldToolStripMenuItem";
            fieldToolStripMenuItem.Size = new Size(180, 22);
            fieldToolStripMenuItem.Text = "Поле";
            fieldToolStripMenuItem.Click += new EventHandler(fieldToolStripMenuItem_Click);
            //
            // inplaceEditorToolStripMenuItem
            //
            inplaceEditorToolStripMenuItem.Name = "inplaceEditorToolStripMenuItem";
            inplaceEditorToolStripMenuItem.Size = new Size(180, 22);
            inplaceEditorToolStripMenuItem.Text = "Редактор поля";
            inplaceEditorToolStripMenuItem.Click += new EventHandler(inplaceEditorToolStripMenuItem_Click);
            //
            // menuDocument
            //
            menuDocument.Name = "menuDocument";
            menuDocument.Size = new Size(180, 22);
            menuDocument.Text = "Документ";
            menuDocument.Click += new EventHandler(menuDocument_Click);
            //
            // menuTable
            //
            menuTable.Name = "menuTable";
            menuTable.Size = new Size(180, 22);
            menuTable.Text = "Таблица";
            menuTable.Click += new EventHandler(menuTable_Click);
            //
            // menuPresentation
            //
            menuPresentation.Name = "menuPresentation";
            menuPresentation.Size = new Size(180, 22);
            menuPresentation.Text = "Представление";
            menuPresentation.Click += new EventHandler(menuPresentation_Click);
            //
            // menuReferenceBook
            //
            menuReferenceBook.Name = "menuReferenceBook";
            menuReferenceBook.Size = new Size(180, 22);
            menuReferenceBook.Text = "Справочник";
            menuReferenceBook.Click += new EventHandler(menuReferenceBook_Click);
            //
            // menuEntity
            //
            menuEntity.Name = "menuEntity";
            menuEntity.Size = new Size(180, 22);
            menuEntity.Text = "Сущность";
            menuEntity.Click += new EventHandler(menuEntity_Click);
            //
            // toolStripMenuItem2
            //
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new Size(177, 6);
            //
            // menuService
            //
            menuService.Name = "menuService";
            menuService.Size = new Size(180, 22);
            menuService.Text = "Сервис";
            menuService.Click += new EventHandler(menuService_Click);
            //
            // menuComponent
            //
            menuComponent.Name = "menuComponent";
            menuComponent.Size = new Size(180, 22);
            menuComponent.Text = "Компонент";
            menuComponent.Click += new EventHandler(menuComponent_Click);
            //
            // scriptToolStripMenuItem
            //
            scriptToolStripMenuItem.Name = "scriptToolStripMenuItem";
            scriptToolStripMenuItem.Size = new Size(180, 22);
            scriptToolStripMenuItem.Text = "Скрипт";
            scriptToolStripMenuItem.Click += new EventHandler(scriptToolStripMenuItem_Click);
            //
            // toolStripMenuItem3
            //
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            toolStripMenuItem3.Size = new Size(177, 6);
            //
            // menuMenuItem
            //
            menuMenuItem.Name = "menuMenuItem";
            menuMenuItem.Size = new Size(180, 22);
            menuMenuItem.Text = "Меню";
            menuMenuItem.Click += new EventHandler(menuMenuItem_Click);
            //
            // toolStripSeparator1
            //
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 25);
            //
            // tsbRebuild
            //
            tsbRebuild.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbRebuild.Image = (Image)WeldaRel.Properties.Resources.refresh_16;
            tsbRebuild.ImageTransparentColor = Color.Magenta;
            tsbRebuild.Name = "tsbRebuild";
            tsbRebuild.Size = new Size(23, 22);
            tsbRebuild.Text = "Обновить";
            tsbRebuild.Click += new EventHandler(tsbRebuild_Click);
            //
            // toolStripButton1
            //
            toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton1.Image = (Image)WeldaRel.Properties.Resources.disk_yellow;
            toolStripButton1.ImageTransparentColor = Color.Magenta;
            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Size = new Size(23, 22);
            toolStripButton1.Text = "Сохранить изменения";
            toolStripButton1.Click += new EventHandler(toolStripButton1_Click);
            //
            // toolStripButtonCheckConfig
            //
            toolStripButtonCheckConfig.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonCheckConfig.Image = ((Image)(resources.GetObject("toolStripButtonCheckConfig.Image")));
            toolStripButtonCheckConfig.ImageTransparentColor = Color.Magenta;
            toolStripButtonCheckConfig.Name = "toolStripButtonCheckConfig";
            toolStripButtonCheckConfig.Size = new Size(23, 22);
            toolStripButtonCheckConfig.Text = "Проверка таблиц конфигурации";
            toolStripButtonCheckConfig.Click += new EventHandler(toolStripButtonCheckConfig_Click);
            //
            // tsbConfigProperties
            //
            tsbConfigProperties.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbConfigProperties.Image = (Image)WeldaRel.Properties.Resources.application_enterprise_preferences;
            tsbConfigProperties.ImageTransparentColor = Color.Magenta;
            tsbConfigProperties.Name = "tsbConfigProperties";
            tsbConfigProperties.Size = new Size(23, 22);
            tsbConfigProperties.Text = "Свойства конфигурации";
            tsbConfigProperties.Click += new EventHandler(tsbConfigProperties_Click);
            //
            // tsbAddResource
            //
            tsbAddResource.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbAddResource.Image = (Image)WeldaRel.Properties.Resources.package_add;
            tsbAddResource.ImageTransparentColor = Color.Magenta;
            tsbAddResource.Name = "tsbAddResource";
            tsbAddResource.Size = new Size(23, 22);
            tsbAddResource.Text = "Добавить ресурс";
            tsbAddResource.Click += new EventHandler(tsbAddResource_Click);
            //
            // toolStripSeparator2
            //
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 25);
            //
            // tsbLoadConfigFromFile
            //
            tsbLoadConfigFromFile.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbLoadConfigFromFile.Image = (Image)WeldaRel.Properties.Resources.folder_gear;
            tsbLoadConfigFromFile.ImageTransparentColor = Color.Magenta;
            tsbLoadConfigFromFile.Name = "tsbLoadConfigFromFile";
            tsbLoadConfigFromFile.Size = new Size(23, 22);
            tsbLoadConfigFromFile.Text = "Загрузить проект конфигурации";
            tsbLoadConfigFromFile.Click += new EventHandler(tsbLoadConfigFromFile_Click);
            //
            // tsbExportConfigFile
            //
            tsbExportConfigFile.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbExportConfigFile.Image = (Image)WeldaRel.Properties.Resources.folder_window;
            tsbExportConfigFile.ImageTransparentColor = Color.Magenta;
            tsbExportConfigFile.Name = "tsbExportConfigFile";
            tsbExportConfigFile.Size = new Size(23, 22);
            tsbExportConfigFile.Text = "Выгрузить проект конфигурации";
            tsbExportConfigFile.Click += new EventHandler(tsbExportConfigFile_Click);
            //
            // treeView1
            //
            treeView1.ContextMenuStrip = contextMenuStrip1;
            treeView1.Dock = DockStyle.Fill;
            treeView1.ImageIndex = 0;
            treeView1.ImageList = imageList1;
            treeView1.Location = new Point(0, 25);
            treeView1.Name = "treeView1";
            treeView1.SelectedImageIndex = 0;
            treeView1.Size = new Size(366, 507);
            treeView1.TabIndex = 1;
            treeView1.AfterCollapse += new TreeViewEventHandler(treeView1_AfterCollapse);
            treeView1.BeforeExpand += new TreeViewCancelEventHandler(treeView1_BeforeExpand);
            treeView1.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeView1_NodeMouseDoubleClick);
            //
            // contextMenuStrip1
            //
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { menuProperties, copyIDToClipboard, menuRelations, toolStripMenuItem4, menuDelete, toolStripMenuItem5, mnuCopyToCurrentConfig });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(232, 126);
            contextMenuStrip1.Opening += new CancelEventHandler(contextMenuStrip1_Opening);
            //
            // menuProperties
            //
            menuProperties.Name = "menuProperties";
            menuProperties.Size = new Size(231, 22);
            menuProperties.Text = "Свойства";
            menuProperties.Click += new EventHandler(menuProperties_Click);
            //
            // copyIDToClipboard
            //
            copyIDToClipboard.Name = "copyIDToClipboard";
            copyIDToClipboard.Size = new Size(231, 22);
            copyIDToClipboard.Text = "Запомнить ID";
            copyIDToClipboard.Click += new EventHandler(copyIDToClipboard_Click);
            //
            // menuRelations
            //
            menuRelations.Name = "menuRelations";
            menuRelations.Size = new Size(231, 22);
            menuRelations.Text = "Зависимости";
            menuRelations.Click += new EventHandler(menuRelations_Click);
            //
            // toolStripMenuItem4
            //
            toolStripMenuItem4.Name = "toolStripMenuItem4";
            toolStripMenuItem4.Size = new Size(228, 6);
            //
            // menuDelete
            //
            menuDelete.Name = "menuDelete";
            menuDelete.Size = new Size(231, 22);
            menuDelete.Text = "Удалить";
            menuDelete.Click += new EventHandler(menuDelete_Click);
            //
            // toolStripMenuItem5
            //
            toolStripMenuItem5.Name = "toolStripMenuItem5";
            toolStripMenuItem5.Size = new Size(228, 6);
            //
            // mnuCopyToCurrentConfig
            //
            mnuCopyToCurrentConfig.Name = "mnuCopyToCurrentConfig";
            mnuCopyToCurrentConfig.Size = new Size(231, 22);
            mnuCopyToCurrentConfig.Text = "Скопировать для изменения";
            mnuCopyToCurrentConfig.Click += new EventHandler(mnuCopyToCurrentConfig_Click);
            //
            // imageList1
            //
            imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "node.png");
            imageList1.Images.SetKeyName(1, "server_connection.png");
            imageList1.Images.SetKeyName(2, "flash.png");
            imageList1.Images.SetKeyName(3, "table.png");
            imageList1.Images.SetKeyName(4, "tables.png");
            imageList1.Images.SetKeyName(5, "components.png");
            imageList1.Images.SetKeyName(6, "text_code.png");
            imageList1.Images.SetKeyName(7, "window_sidebar.png");
            imageList1.Images.SetKeyName(8, "table_selection_all.png");
            imageList1.Images.SetKeyName(9, "table_selection_row.png");
            imageList1.Images.SetKeyName(10, "table_sql_add.png");
            imageList1.Images.SetKeyName(11, "table_sql_check.png");
            imageList1.Images.SetKeyName(12, "table_sql_delete.png");
            imageList1.Images.SetKeyName(13, "table_sql_run.png");
            imageList1.Images.SetKeyName(14, "table_selection_cell.png");
            imageList1.Images.SetKeyName(15, "table_sql_create.png");
            imageList1.Images.SetKeyName(16, "data.png");
            imageList1.Images.SetKeyName(17, "documents.png");
            imageList1.Images.SetKeyName(18, "document.png");
            imageList1.Images.SetKeyName(19, "form_blue.png");
            imageList1.Images.SetKeyName(20, "gear.png");
            imageList1.Images.SetKeyName(21, "element.png");
            imageList1.Images.SetKeyName(22, "elements1.png");
            imageList1.Images.SetKeyName(23, "warning.png");
            imageList1.Images.SetKeyName(24, "folder.png");
            imageList1.Images.SetKeyName(25, "gears.png");
            imageList1.Images.SetKeyName(26, "component_green.png");
            imageList1.Images.SetKeyName(27, "books.png");
            imageList1.Images.SetKeyName(28, "book_blue.png");
            imageList1.Images.SetKeyName(29, "component_replace.png");
            imageList1.Images.SetKeyName(30, "components.png");
            imageList1.Images.SetKeyName(31, "component_view.png");
            imageList1.Images.SetKeyName(32, "table_connection.png");
            imageList1.Images.SetKeyName(33, "document_text.png");
            imageList1.Images.SetKeyName(34, "table_sql_view.png");
            //
            // menuList
            //
            menuList.Name = "menuList";
            menuList.Size = new Size(180, 22);
            menuList.Text = "Список";
            menuList.Click += new EventHandler(menuList_Click);
            //
            // ConfigurationTreeViewControl
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(treeView1);
            Controls.Add(toolStrip1);
            Name = "ConfigurationTreeViewControl";
            Size = new Size(366, 532);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
