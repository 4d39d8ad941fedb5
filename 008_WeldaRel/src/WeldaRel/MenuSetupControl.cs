/*
 * Shows the application's menu as a tree with checkboxes, where a checked node means the item is
 * visible, and saves the user's choices back to the menu configuration. FillApplicationMenu or
 * SetRootMenuItems builds the tree, and each node's Tag holds its ConfigMenuItem. The Apply button
 * writes every node's check state into that item's Hidden flag and asks the app manager to save
 * the user menu settings. The Cancel button only raises OnCancel. Icons are shared through
 * imageList1, keyed by the image ID as a string, so each ID is loaded only once.
 */
using System;
using GingerCore;
using GingerCore.Config;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace WeldaRel {

	public partial class MenuSetupControl : UserControl {
		/// <summary>
		/// Ссылка на приложение, используется для сохранения настроек меню в профиле пользователя
		/// </summary>
		private GingerAppManager _appManager;
		/// <summary>
		/// Предопределенный конструктор
		/// </summary>
		public MenuSetupControl() {
			InitializeComponent();
			// The designer sets image index 0 as the tree's default, so this bullet is added first
			// under the key "0". Child items whose image ID is "0" reuse it.
			imageList1.Images.Add("0", Properties.Resources.bullet_white);
		}
		public event EventHandler OnApply;
		public event EventHandler OnCancel;
		/// <summary>
		/// Заполняет список меню приложения пунктами меню этого приложения
		/// </summary>
		public void FillApplicationMenu(GingerAppManager appManager) {
			ConfigMenuItem[] items = appManager.ConfigManager.GetParentMenuItemsOfCategory(GingerObjectCategory.Application);
			SetRootMenuItems(items);
		}
		/// <summary>
		/// Устанавливает новый набор корневых элементов меню
		/// </summary>
		public void SetRootMenuItems(ConfigMenuItem[] items) {
			treeView1.Nodes.Clear();
			// Нужно проверять не только nil, но и длину
			if (items == null) return;
			if (items.Length == 0) return;
			// The app manager comes from the first item only, and is later used to save. When it
			// is null, the tree stays empty.
			_appManager = items[0].ConfigManager.GetAppManager();
			if (_appManager == null) return;

			treeView1.BeginUpdate();
			for (int i = 0; i < items.Length; i++) {
				string imageID = items[i].ConfigImageID.ToString();
				// When the small image ID prints as "0", the big image ID becomes the key. The big
				// image is then shrunk to 16x16 to match imageList1.ImageSize.
				if (imageID.Equals("0")) {
					imageID = items[i].ConfigBigImageID.ToString();
				}
				if (!imageList1.Images.ContainsKey(imageID)) {
					System.Drawing.Image image = VisualComponentManagerWinForms.GetImage(items[i], false);
					if (image != null) {
						imageList1.Images.Add(imageID, image);
					} else {
						image = VisualComponentManagerWinForms.GetImage(items[i], true);
						image = GraphicUtils.ResizeImage(image, 16, 16);
						if (image != null) {
							imageList1.Images.Add(imageID, image);
						}
					}
				}

				TreeNode rootNode = treeView1.Nodes.Add(items[i].ID.ToString(), items[i].DisplayName, imageID, imageID);
				rootNode.Tag = items[i];
				rootNode.Checked = !items[i].Hidden;
				rootNode.ToolTipText = items[i].Description;

				setChildMenuItems(rootNode, _appManager);
			}
			treeView1.EndUpdate();
		}
		/// <summary>
		/// Загружает под-пункты для родительского узла дерева меню
		/// </summary>
		private void setChildMenuItems(TreeNode parentNode, GingerAppManager appManager) {
			parentNode.Nodes.Clear();
			// Recursion builds the whole subtree, so the tree's depth follows the configuration.
			ConfigMenuItem[] items = appManager.ConfigManager.GetChildMenuItems(((ConfigMenuItem)parentNode.Tag), appManager.DevelopeMode, true);
			for (int i = 0; i < items.Length; i++) {
				string imageID = items[i].ConfigImageID.ToString();
				if (!imageList1.Images.ContainsKey(imageID)) {
					System.Drawing.Image image = VisualComponentManagerWinForms.GetImage(items[i], false);
					if (image == null) {
						image = VisualComponentManagerWinForms.GetImage(items[i], true);
						if (image != null) {
							image = GraphicUtils.ResizeImage(image, 16, 16);
						}
					}
					if (image != null) {
						imageList1.Images.Add(imageID, image);
					}
				}
				TreeNode childNode = parentNode.Nodes.Add(imageID, items[i].DisplayName, imageID, imageID);
				childNode.Tag = items[i];
				childNode.Checked = !items[i].Hidden;
				childNode.ToolTipText = items[i].Description;
				setChildMenuItems(childNode, appManager);
			}
		}

		private void TreeView1_AfterCheck(object sender, TreeViewEventArgs e) {
			// Only user clicks or keys cascade. Setting node.Checked in code raises AfterCheck
			// with Unknown, which this test skips, so only direct children follow. Checking a
			// child checks its parent, but unchecking it leaves the parent unchanged.
			if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard) {
				foreach (TreeNode node in e.Node.Nodes) {
					node.Checked = e.Node.Checked;
				}
				if (e.Node.Parent != null) {
					if (e.Node.Checked && !e.Node.Parent.Checked) {
						e.Node.Parent.Checked = true;
					}
				}
			}
		}
		/// <summary>
		/// This walks every level and changes the ConfigMenuItem objects themselves, not copies.
		/// </summary>
		private void transferNodesToSettings(TreeNodeCollection nodes) {
			foreach (TreeNode node in nodes) {
				(node.Tag as ConfigMenuItem).Hidden = !node.Checked;
				transferNodesToSettings(node.Nodes);
			}
		}
		private void saveSettings() {
			// The flags are written before saving so that the save sees them. Without an app
			// manager they change only in memory.
			transferNodesToSettings(treeView1.Nodes);
			if (_appManager != null) {
				_appManager.SaveUserMenuSettings();
			}
		}

		private void Button1_Click(object sender, EventArgs e) {
			saveSettings();
			OnApply?.Invoke(this, new EventArgs());
		}
		private void Button2_Click(object sender, EventArgs e) {
			OnCancel?.Invoke(this, new EventArgs());
		}
	}
}
