/*
 * Places the application's visual elements in a WinForms host and runs its modal dialogs. Elements
 * go into the main form's centre, left, right or bottom panels, or into separate windows. The
 * class finds and brings forward elements that are already open, and shows dialogs for selection,
 * editing, confirmation and mail. Almost every panel operation is delegated to the MainForm
 * property, and configuration, settings and home-path lookups go through GetAppManager, so both
 * must be set before use. Modal dialogs are usually wrapped in FormsTopMostDisable and
 * FormsTopMostRestore, which share _topMostFormsList. Window bounds are restored and saved by form
 * name, and one VisualStyler is built lazily and cached.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using GingerCore;
using System.Resources;
using System.Globalization;

using GingerCore.Data;
using GingerCore.Config;
using WeldaRel.Config;
using GingerCore.Mail;
using System.Linq;
using WeldaRel.Grids;
using WeldaRel.DataSourceEditor;
using System.Data;

namespace WeldaRel
{
    /// <summary>
    /// The protected virtual members wrap MainForm or AppManager calls, so a subclass can change
    /// where controls are placed and which manager supplies configuration without touching the
    /// public methods.
    /// </summary>
    public class VisualComponentManagerWinForms : IVisualElementManager
    {
        /// <summary>
        /// File name joined with the application home path. GetVisualStyler loads colours and fonts
        /// from this file, and Pg_Disposed writes them back.
        /// </summary>
        private const string STYLER_FILE_NAME = "vstyler.xml";

        /// <summary>
        /// Null until the first GetVisualStyler call. After that, every call returns this same
        /// instance with its font refreshed from the main form.
        /// </summary>
        private VisualStyler _currentStyler = null;
        

        /// <summary>
        /// Returns the first open application form whose Name equals formName (an ordinal,
        /// case-sensitive comparison), or null. Visibility is not checked here, so callers test
        /// Visible themselves and discard a form that is already on screen.
        /// </summary>
        private Form FindHiddenForm(string formName)
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f.Name.Equals(formName))
                {
                    return f;
                }
            }
            return null;
        }            

        /// <summary>
        /// Collects hosted elements from every open top-level form except the main one. With
        /// subClassesAlsoSearch false, the element's runtime type must equal controlType exactly.
        /// With true, IsTypeOrSubClass also accepts derived types. A non-null propertiesContext
        /// further requires PropertiesMatch, and forms without controls are skipped.
        /// </summary>
        Control[] SelectControlsInSeparateForms(Type controlType, GingerContext propertiesContext, bool subClassesAlsoSearch = false )
        {
            List<Control> controls = new List<Control>();
            foreach (Form f in Application.OpenForms)
            {
                // The main window is excluded because its panels are searched through
                // MainForm.SelectControls instead.
                if (!f.Equals(MainForm))
                {
                    if (f.Controls.Count == 0)
                    {
                        continue;
                    }
                    // Only the first child is examined, so a form whose element is not Controls[0]
                    // is never returned.
                    Control c = f.Controls[0];
                    if (!subClassesAlsoSearch)
                    {
                        if (!c.GetType().Equals(controlType))
                        {
                            continue;
                        }                        
                    }
                    else
                    {
                        if(!c.GetType().IsTypeOrSubClass(controlType, null))
                        {
                            continue;
                        }
                    }
                    if(propertiesContext != null)
                    {
                        if(!c.PropertiesMatch(propertiesContext))
                        {
                            continue;
                        }
                    }
                    controls.Add(c);
                }
            }
            return controls.ToArray();
        }

        /// <summary>
        /// Forms whose TopMost flag FormsTopMostDisable switched off, kept so FormsTopMostRestore
        /// can switch it back on. The list is shared by all dialogs. Disable and Restore must
        /// therefore be paired one to one, because a second Disable clears the list before
        /// refilling it.
        /// </summary>
        List<Form> _topMostFormsList = new List<Form>();

        /// <summary>
        /// Font given to every dialog and selector form created here, so they match the main
        /// window.
        /// </summary>
        protected virtual Font GetMainFormFont()
        {
            return MainForm.Font;
        }

        /// <summary>
        /// Returns whatever MainForm reports. ShowOrActivate and the Activate overloads treat false
        /// as "no matching element is open at that location".
        /// </summary>
        protected virtual bool ActivateControl(VisualElementLocation location, Type controlType, GingerContext context, bool subClasses = false)
        {
            return MainForm.ActivateControl(location, controlType, context, subClasses);
        }

        /// <summary>
        /// Brings forward an element that is already known, such as the one found by
        /// FindVisualElement in ShowOrActivate(int, ...).
        /// </summary>
        protected virtual bool ActivateControl(IVisualGingerElement element)
        {
            return MainForm.ActivateControl(element);
        }

        protected virtual void ShowControlMain(Control c, string caption, Image image, bool allowClose)
        {
            MainForm.ShowControlMain(c, caption, image, allowClose);
        }

        /// <summary>
        /// Most methods read AppManager through this hook rather than the property. An override
        /// therefore redirects their configuration, settings and home-path lookups. A few places
        /// (Show's error report, the first SelectDataRow, the reference browsers and the helper
        /// windows) still read the AppManager property directly.
        /// </summary>
        protected virtual GingerAppManager GetAppManager()
        {
            return AppManager;
        }



        public GingerMainForm MainForm { get; set; }

        public GingerAppManager AppManager { get; set; }

        /// <summary>
        /// The component must be a Control or the cast throws. Release is called on the element
        /// before the control is removed from the main form, and the result is always true.
        /// </summary>
        public virtual bool Close(IVisualGingerElement component)
        {
            Control c = ((Control)component);
            (component).Release();
            MainForm.CloseControl(c);
            return true;
        }


        /// <summary>
        /// Looks up a tab image first: when the runtime type implements IVisualGingerComponent and
        /// its ConfigID is found among the configured components, that config's small image is
        /// passed on; otherwise null is. The overload called next repeats the lookup, so both paths
        /// end with the same image.
        /// </summary>
        public virtual bool Show(IVisualGingerElement component, VisualElementLocation location)
        {
            // Check for TabImage
            if (ReflectionUtils.InterfaceImplemented(((object)component).GetType(), typeof(IVisualGingerComponent)))
            {
                // A ConfigID with no configuration entry gives null here, and the element is shown
                // without an image.
                ConfigItem itemConfig = GetAppManager().ConfigManager.Components.Find(((IGingerComponent)((IVisualGingerComponent)component)).ConfigID);
                if (itemConfig != null)
                {
                    return Show(component, location, VisualComponentManagerWinForms.GetImageSmall(itemConfig));
                }
            }
            return Show(component, location, null);
        }
        /// <summary>
        /// Does the actual placement. tabImage is only a fallback. It is replaced by the configured
        /// image when the element is a DocumentContainer (looked up among Documents by its
        /// document's ConfigID) or an IVisualGingerComponent (looked up among Components). Any
        /// exception, including NotSupportedException for an unknown location, is reported through
        /// AppManager.SendMessage with the element's caption, and the method returns false.
        /// </summary>
        protected virtual bool Show(IVisualGingerElement component, VisualElementLocation location, Image tabImage=null)
        {
            try
            {
                Control c = (Control)component;
                // Check for TabImage
                Image testImage = tabImage;
                ConfigItem itemConfig = null;
                // The DocumentContainer check comes first, so a container is looked up among
                // documents even if it also implements IVisualGingerComponent.
                if (component is DocumentContainer)
                {
                    int docConfigID = ((IGingerComponent)((DocumentContainer)component).Document).ConfigID;
                    itemConfig = GetAppManager().ConfigManager.Documents.Find(docConfigID);
                }
                else
                {
                    if (component is IVisualGingerComponent)
                    {
                        int compConfigID = ((IGingerComponent)((IVisualGingerComponent)component)).ConfigID;
                        itemConfig = GetAppManager().ConfigManager.Components.Find(compConfigID);
                    }
                }
                if (itemConfig != null)
                {
                    // Loading an image can throw, for example when the resource assembly cannot be
                    // loaded. The failure only costs the icon, and the element is still shown.
                    try
                    {
                        testImage = GetImageSmall(itemConfig);
                    }
                    catch
                    {
                        testImage = null;
                    }
                }
                // Every panel location passes the element's own Caption and Closeable flag to
                // MainForm.
                if (location == VisualElementLocation.Main)
                {
                    MainForm.ShowControlMain(c, component.Caption, testImage, component.Closeable);
                }
                else if (location == VisualElementLocation.Left)
                {
                    MainForm.ShowControlLeft(c, component.Caption, testImage, component.Closeable);
                }
                else if (location == VisualElementLocation.Right)
                {
                    MainForm.ShowControlRight(c, component.Caption, testImage, component.Closeable);
                }
                else if (location == VisualElementLocation.Bottom)
                {
                    MainForm.ShowControlBottom(c, component.Caption, testImage, component.Closeable);
                }
                else if (location == VisualElementLocation.Separate || location == VisualElementLocation.Dialog)
                {
                    // Show in separate form
                    FormHelper f = new FormHelper();
                    // Separate and Dialog are handled identically: a non-modal FormHelper hosts
                    // the element and takes its size and position from saved settings. When it
                    // closes, F_FormClosing stores its settings again through AppUtils.
                    f.SetVisualElement(component);
                    FormRestoreLayout(f);
                    f.Show();
                    // The handler is attached after Show. It only matters once the user closes the
                    // window, so this order makes no difference.
                    f.FormClosing += F_FormClosing;
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            catch (Exception ex)
            {
                // AppManager is used here rather than GetAppManager. A subclass that overrides
                // GetAppManager still needs the property set for error reporting.
                AppManager.SendMessage(ex.Message, component.Caption, MessageLevel.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tab placement without a separate-window branch. For Separate, Dialog or any other value
        /// nothing is shown and no error is raised. Tabs opened this way are always closeable.
        /// </summary>
        private void ShowControlInTab(Control c, VisualElementLocation location, string caption, Image img = null)
        {
           if (location == VisualElementLocation.Main)
            {
                MainForm.ShowControlMain(c, caption, img, true);
            }
            else if (location == VisualElementLocation.Left)
            {
                MainForm.ShowControlLeft(c, caption, img, true);
            }
            else if (location == VisualElementLocation.Right)
            {
                MainForm.ShowControlRight(c, caption, img, true);
            }
            else if (location == VisualElementLocation.Bottom)
            {
                MainForm.ShowControlBottom(c, caption, img, true);
            }
        }

        /// <summary>
        /// Looks for an open element at the location with the same runtime type and a Caption
        /// property equal to this element's caption. A new tab is created only when none is found,
        /// so two elements of one type with the same caption are treated as the same tab.
        /// </summary>
        public bool ShowOrActivate(IVisualGingerElement component, VisualElementLocation location)
        {           
            if (!ActivateControl(location, component.GetType(), new GingerContext("Caption", component.Caption)))
            {
                return Show(component, location);
            }
            return true;
        }

        /// <summary>
        /// Returns false without searching when the type does not implement IVisualGingerElement.
        /// </summary>
        public bool Activate(Type componentType, string caption, VisualElementLocation location)
        {
            if (componentType.InterfaceImplemented(typeof(IVisualGingerElement)))
            {
                return ActivateControl(location, componentType, new GingerContext("Caption", caption));
            }
            return false;
        }
        /// <summary>
        /// An empty GingerContext is passed, so no Caption or ConfigID condition is added to the
        /// type test.
        /// </summary>
        public bool Activate(Type componentType, VisualElementLocation location)
        {
            if (componentType.InterfaceImplemented(typeof(IVisualGingerElement)))
            {
                return ActivateControl(location, componentType, new GingerContext());
            }
            return false;
        }

        /// <summary>
        /// Matches Control and any subclass (subClasses true) whose ConfigID property equals
        /// configID, so the component's concrete type need not be known.
        /// </summary>
        public bool Activate(int configID, VisualElementLocation location)
        {
            GingerContext context = new GingerContext("ConfigID", configID);
            if (ActivateControl( location, typeof(Control), context,true))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For Separate, only FormHelper windows are searched: the hosted control's type must equal
        /// componentType exactly and its properties must match context. Forms of other classes,
        /// such as those from ShowAllwaysTopComponent, are not seen. All other locations, including
        /// Dialog, are passed to MainForm.FindControl.
        /// </summary>
        public virtual IVisualGingerElement FindVisualElement(Type componentType, VisualElementLocation location, GingerContext context)
        {
            if (location == VisualElementLocation.Separate)
            {
                // Separate Forms
                foreach (Form f in Application.OpenForms)
                {
                    // Non-FormHelper windows are skipped even if they host an element of the
                    // requested type.
                    if (f is FormHelper)
                    {
                        Control c = ((FormHelper)f).GetHostedControl();
                        if (c != null)
                        {
                            if (c.GetType().Equals(componentType) && c.PropertiesMatch( context))
                            {
                                return c as IVisualGingerElement;
                            }
                        }
                    }
                }
                return null;
            }
            // A control that is found but does not implement IVisualGingerElement becomes null
            // through the as cast.
            Control control = MainForm.FindControl(location, componentType, context);
            if (control == null)
            {
                return null;
            }
            else
            {
                return control as IVisualGingerElement;
            }
        }

        /// <summary>
        /// Searches only the centre panel, and only controls whose type is exactly
        /// DocumentContainer, so subclasses are skipped. IDs are compared as strings, so an int 5
        /// and the string "5" match.
        /// </summary>
        private DocumentContainer FindDocumentContainer(int documentConfigID, object documentID)
        {
            // The first matching container wins. If the same document is open twice, only the
            // earlier tab is found.
            foreach (Control c in MainForm.GetControls(MainFormPanels.center))
            {
                if (c.GetType().Equals(typeof(DocumentContainer)))
                {
                        // Only id matters, childs are not keys
                        if (((DocumentContainer)c).Document.DocumentID.ToString().Equals(documentID.ToString()))
                        {
                            return c as DocumentContainer;
                        }
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing when the document is not open in the main panel. Otherwise the container
        /// moves to the child row whose key equals childKeyValue.
        /// </summary>
        public void LocateRowInDocument(int documentConfigID, object documentID, int childConfigID, object childKeyValue)
        {
            DocumentContainer docContainer = FindDocumentContainer(documentConfigID, documentID);
            if (docContainer != null)
            {
                docContainer.LocateChildRow(childConfigID, childKeyValue);
            }
        }

        /// <summary>
        /// Search of the separate windows used by FindVisualComponent. A FormHelper with this
        /// component ID is made visible and activated before its component is returned. Any other
        /// form qualifies only if it hosts exactly one control that is an IVisualGingerComponent
        /// with this ConfigID, and that form is returned without being activated.
        /// </summary>
        private IVisualGingerComponent FindVisualGingerComponentSeparated(int componentID)
        {            
            foreach (Form f in Application.OpenForms)
            {
                if (f is FormHelper)
                {
                    if (((FormHelper)f).GetComponentID() == componentID)
                    {
                        // A hidden helper window still counts as open and is shown again rather
                        // than recreated.
                        if (!f.Visible)
                        {
                            f.Visible = true;
                        }
                        f.Activate();
                        return ((FormHelper)f).GetComponent();
                    }
                }

                else if (f.Controls.Count == 1 && (f.Controls[0] is IVisualGingerComponent && ((IVisualGingerComponent)(f.Controls[0])).ConfigID == componentID))
                {
                    return f.Controls[0] as IVisualGingerComponent;
                }
            }
            return null;
        }
        /// <summary>
        /// Resolves the component type from configuration, then searches in a fixed order: main
        /// panel, separate windows, right, bottom, left. The first hit wins. An unknown componentID
        /// returns null at once. Finding a FormHelper in the second step also shows and activates
        /// that window as a side effect.
        /// </summary>
        public virtual IVisualGingerComponent FindVisualComponent(int componentID)
        {
            ConfigGingerComponent config = GetAppManager().ConfigManager.Components.Find(componentID);
            if (config == null)
            {
                return null;
            }

            // Matching uses the configured component type together with the ConfigID property. An
            // instance of another type with the same ConfigID is not found.
            IVisualGingerElement result = FindVisualElement(config.GetComponentType(), VisualElementLocation.Main, new GingerContext("ConfigID", componentID));
            if(result==null)
            {
                result = FindVisualGingerComponentSeparated(componentID);
            }
            if (result == null)
            {
                result = FindVisualElement(config.GetComponentType(), VisualElementLocation.Right, new GingerContext("ConfigID", componentID));
            }
            if (result == null)
            {
                result = FindVisualElement(config.GetComponentType(), VisualElementLocation.Bottom, new GingerContext("ConfigID", componentID));
            }
            if (result == null)
            {
                result = FindVisualElement(config.GetComponentType(), VisualElementLocation.Left, new GingerContext("ConfigID", componentID));
            }
            // An element found in a panel that does not implement IVisualGingerComponent becomes
            // null here.
            if(result!=null)
            {
                return result as IVisualGingerComponent;
            }
            return null;
        }

        /// <summary>
        /// Searches only the requested location. When the element is not there,
        /// AppManager.ShowVisualComponent creates a new one, so an instance open in another panel
        /// does not prevent a second one. An unknown configID returns false without showing
        /// anything.
        /// </summary>
        public bool ShowOrActivate(int configID, VisualElementLocation location)
        {
            ConfigGingerComponent config = GetAppManager().ConfigManager.Components.Find(configID);
            if (config == null)
            {
                return false;
            }
            IVisualGingerElement element = FindVisualElement(config.GetComponentType(), location, new GingerContext("ConfigID", configID));
            if (element == null)
            {
                return GetAppManager().ShowVisualComponent(configID,location);
            }
            else
            {
                return ActivateControl(element);
            }
        }

        /// <summary>
        /// Checks the panels in the order right, bottom, left, centre, using Equals on each
        /// control. When nothing matches, location is left as Separate and the method returns
        /// false, so callers must test the return value rather than the out value.
        /// </summary>
        public virtual bool FindLocation(object toolWin, out VisualElementLocation location)
        {
            location = VisualElementLocation.Separate;
            foreach (Control c in MainForm.GetControls(MainFormPanels.right))
            {
                if (c.Equals(toolWin))
                {
                    location = VisualElementLocation.Right;
                    return true;                    
                }
            }            
            foreach (Control c in MainForm.GetControls(MainFormPanels.bottom))
            {
                if (c.Equals(toolWin))
                {
                    location = VisualElementLocation.Bottom;
                    return true;
                }
            }            
            foreach (Control c in MainForm.GetControls(MainFormPanels.left))
            {
                if (c.Equals(toolWin))
                {
                    location = VisualElementLocation.Left;
                    return true;
                }
            }            
            foreach (Control c in MainForm.GetControls(MainFormPanels.center))
            {
                if (c.Equals(toolWin))
                {
                    location = VisualElementLocation.Main;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the form's name and bounds into a settings record. Name is the only identifying
        /// value in the record, so dialogs here set a distinct Name, such as "Selector" plus a
        /// config ID, before their layout is restored or saved.
        /// </summary>
        public SettingForm GetSettingForm(Form f)
        {
            SettingForm sf = new SettingForm();
            sf.FormName = f.Name;
            sf.Left = f.Left;
            sf.Top = f.Top;
            sf.Width = f.Width;
            sf.Height = f.Height;
            return sf;
        }

        /// <summary>
        /// Only bounds are applied. Name, StartPosition and window state are left as they are.
        /// </summary>
        public void ApplySettingForm(Form f, SettingForm sf)
        {
            f.Left = sf.Left;
            f.Top = sf.Top;
            f.Width = sf.Width;
            f.Height = sf.Height;         
        }

        /// <summary>
        /// Called after ShowDialog returns and before Dispose, while the form's final size and
        /// position are still readable.
        /// </summary>
        public void FormSaveLayout(Form f)
        {
            GetAppManager().Settings.SettingFormStore(GetSettingForm( f));
        }
        /// <summary>
        /// The form's current bounds serve as defaults: they travel to SettingFormRestore inside
        /// the record, and whatever the record holds afterwards is applied. The form's Name must
        /// therefore be set before this call.
        /// </summary>
        public void FormRestoreLayout(Form f)
        {
            SettingForm sf = GetSettingForm(f);            
            GetAppManager().Settings.SettingFormRestore(sf);
            ApplySettingForm(f, sf);
        }
        


        #region Dialogs

        /// <summary>
        /// Edits a set of value controllers in a modal form. Only a bool comes back, so callers
        /// read the entered values from valueControllers. The result is true only when the dialog
        /// closes with OK.
        /// </summary>
        public bool ExecuteValuesDialog(ValueControllerSet valueControllers, string caption, string description, InputDialogType inputType)
        {
            ValueControllersAutoEditorForm f = new ValueControllersAutoEditorForm();
            f.SetVisualStyler(GetVisualStyler()); 
            f.Font = GetMainFormFont();
            // Add, Update and InputParams each use a resource format string with caption as its
            // argument. Any other dialog type shows caption unchanged as the title.
            if (inputType == InputDialogType.AddDialog)
            {
                f.Text = String.Format(WeldaRel.Properties.Resources.strFormatAddDialog, caption);
            }
            else if (inputType == InputDialogType.UpdateDialog)
            {
                f.Text = String.Format(WeldaRel.Properties.Resources.strFormatUpdateDialog, caption);
            }
            else if (inputType == InputDialogType.InputParams)
            {
                f.Text = String.Format(WeldaRel.Properties.Resources.strFormatInputParamsDialog, caption);
            }
            else
            {
                f.Text = caption;
            }
            f.Description = description;
            f.ValuesController = valueControllers;
            bool returnValue = false;
            // Topmost windows are lowered only while the modal dialog is open. The form is
            // disposed explicitly because a form shown with ShowDialog is not disposed when it
            // closes.
            FormsTopMostDisable();
            if (f.ShowDialog() == DialogResult.OK)
            {
                returnValue = true;
            }
            FormsTopMostRestore();
            f.Dispose();
            return returnValue;
        }

        /// <summary>
        /// Maps the dataset's source data onto targetDataFields in a modal editor. On OK the
        /// mapping stays in mappingDataSet for the caller and true is returned. On any other result
        /// the mapping is cleared a second time, so a cancelled edit leaves no partial mapping
        /// behind.
        /// </summary>
        public bool ExecuteMappingDialog(System.Data.DataSet mappingDataSet, DataFieldSet targetDataFields, string initialMappingSettings = null, string mappingDisplayName = null, string mappingDescription = null)
        {
            // Cleanup datset data, if dataset is not cleaned the field search may be wrong in some scenario, example: the "Login POST" mapping configured earlier with bad header string send to New login by copy, then front end has much empty data in grid because binding...
            SourceMappersCollection.ClearMapping(mappingDataSet);

            using (FormMappingEditor f = new FormMappingEditor())
            {
                // The name section appears when either the display name or the description is
                // given; with both empty it is hidden.
                if ((string.IsNullOrWhiteSpace(mappingDisplayName) == false) || (string.IsNullOrWhiteSpace(mappingDescription) == false))
                {
                    f.MappingDisplayNameVisible = true;
                    // With only a description, the description becomes the display name and
                    // MappingDescription is not set. For example, name null and description
                    // "Orders" gives the display name "Orders".
                    if (string.IsNullOrWhiteSpace(mappingDisplayName))
                    {
                        f.MappingDisplayName = mappingDescription;
                    }
                    else
                    {
                        f.MappingDisplayName = mappingDisplayName;

                        // With a display name given, a blank description is stored as an empty
                        // string rather than as whitespace or null.
                        if (string.IsNullOrWhiteSpace(mappingDescription))
                            f.MappingDescription = string.Empty;
                        else
                            f.MappingDescription = mappingDescription;
                    }
                }
                else
                {
                    f.MappingDisplayNameVisible = false;
                }

                // Loads the cleared dataset, the target fields and the optional saved settings
                // string into the editor before it is shown.
                f.Editor.InitMapping(mappingDataSet, targetDataFields, initialMappingSettings);

                // Topmost restoration happens on both branches, and the using block disposes the
                // form on either return.
                FormsTopMostDisable();
                if (f.ShowDialog() == DialogResult.OK)
                {
                    FormsTopMostRestore();
                    return true;
                }
                FormsTopMostRestore();
            }
            // Reached on any result other than OK.
            SourceMappersCollection.ClearMapping(mappingDataSet);
            return false;
        }

        /// <summary>
        /// Asks for confirmation before deleting items from containerName. Returns true only when
        /// the user presses OK.
        /// </summary>
        public bool ConfirmDeleteDialog(int itemsCount, string containerName)
        {
            // More than one item uses the plural message with the count as an argument. Zero or
            // one uses the singular message with the container name only.
            if (itemsCount > 1)
            {
                if (MessageBox.Show(String.Format( WeldaRel.Properties.Resources.strConfirmDeleteManyItems, itemsCount, containerName),
                    WeldaRel.Properties.Resources.strConfirmRequied, 
                    MessageBoxButtons.OKCancel,
                       MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    return true;
                }
            }
            else
            {
                if (MessageBox.Show(String.Format(WeldaRel.Properties.Resources.strConfirmDeleteSingleItem, containerName),
                    WeldaRel.Properties.Resources.strConfirmRequied,
                    MessageBoxButtons.OKCancel,
                       MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Yes/No confirmation built from the document's title string. Returns true only on Yes.
        /// </summary>
        public bool ConfirmDeleteDialog(IGingerDocument doc)
        {
            if(MessageBox.Show(String.Format(WeldaRel.Properties.Resources.strConfirmDeleteExclam, doc.GetTitleString()),
                    WeldaRel.Properties.Resources.strConfirmRequied, 
                    MessageBoxButtons.YesNo,
                       MessageBoxIcon.Warning)==DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wraps msg in a resource template and asks Yes/No. The icon and default button depend on
        /// level.
        /// </summary>
        public bool ConfirmToContinueDialog(string msg, MessageLevel level)
        {
            string message = String.Format(WeldaRel.Properties.Resources.strConfirmToContinue,msg);
            MessageBoxIcon icon = MessageBoxIcon.Question;
            MessageBoxDefaultButton defButton = MessageBoxDefaultButton.Button1;
            // Warning shows an exclamation icon with Yes as default. Error shows an error icon
            // with No as default, so pressing Enter does not confirm. Other levels keep the
            // question icon with Yes as default.
            if (level == MessageLevel.Warning)
            {
                icon = MessageBoxIcon.Exclamation;
                defButton = MessageBoxDefaultButton.Button1;
            }
            else if (level == MessageLevel.Error)
            {
                icon = MessageBoxIcon.Error;
                defButton = MessageBoxDefaultButton.Button2;
            }
            if (MessageBox.Show(message, WeldaRel.Properties.Resources.strConfirmRequied, MessageBoxButtons.YesNo, icon, defButton) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Three-way confirmation. Yes and No map to the matching enum values; Cancel, and closing
        /// the box, map to Cancel.
        /// </summary>
        public YesNoCancel ConfirmActionDialog(string msg, MessageLevel level)
        {
            string message = String.Format(WeldaRel.Properties.Resources.strConfirmToContinue, msg);
            MessageBoxIcon icon = MessageBoxIcon.Question;
            
            if (level == MessageLevel.Warning)
            {
                icon = MessageBoxIcon.Exclamation;               
            }
            else if (level == MessageLevel.Error)
            {
                icon = MessageBoxIcon.Error;                
            }
            DialogResult result = MessageBox.Show(msg, WeldaRel.Properties.Resources.strConfirmRequied,  MessageBoxButtons.YesNoCancel, icon);
            if(result== DialogResult.Yes)
            {
                return YesNoCancel.Yes;
            }
            else if(result==DialogResult.No)
            {
                return YesNoCancel.No;
            }
            else
            {
                return YesNoCancel.Cancel;
            }
        }

        /// <summary>
        /// Only SwitchBool controllers are handled, through a Yes/No/Cancel box. Yes sets Value to
        /// true and No sets it to false, and both return true. Cancel returns false with Value
        /// unchanged. Any other ValueType returns false without showing anything.
        /// </summary>
        public bool ExecuteValueDialog(ValueController vc, string caption, string description)
        {
            FormsTopMostDisable();
            if (vc.ValueType == GingerValueType.SwitchBool)
            {
                // Topmost windows were lowered before this call, and every path out of the method
                // restores them.
                DialogResult res = MessageBox.Show(description, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (res == System.Windows.Forms.DialogResult.Cancel)
                {
                    FormsTopMostRestore();
                    return false;
                }
                else if (res== DialogResult.Yes)
                {
                    vc.Value = true;
                }
                else if (res== DialogResult.No)
                {
                    vc.Value = false;
                }
                FormsTopMostRestore();


                return true;
            }
            else
            {
                FormsTopMostRestore();
                return false;
            }            
        }

        /// <summary>
        /// Return true if selected row, with out param, false if canceled, with out param Selectedrow maybe null if not selected
        /// </summary>
        /// <param name="table"></param>
        /// <param name="fields"></param>
        /// <param name="propertyName"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public bool SelectDataRow(DataTable table, DataFieldSet fieldSet, string searchDataPropertyName, string caption, out DataRow row, object initialKeyValue = null)
        {
            // Opens a modal row picker over table. On OK, row receives the selector's current row
            // and the result is true. Otherwise row stays null and the result is false. Unlike the
            // controller overload, topmost windows are not lowered here.
            row = null;
            bool result = false;
            Form sf = new Form();
            
            //setup form
            sf.Font = GetMainFormFont();
            sf.StartPosition = FormStartPosition.CenterParent;                         
            // The form name keys its saved layout. For a table named "Clients" and the property
            // "Name" it becomes "SelectorClientsName". Without a table name it is "Selector"
            // followed by the property name.
            if (String.IsNullOrEmpty(table.TableName))
            {
                sf.Name = "Selector" + searchDataPropertyName;
            }
            else
            {
                sf.Name = "Selector" + table.TableName + searchDataPropertyName;                
            }
            sf.Text = caption;            

            //setup selector control
            DataRowSelector drs = new DataRowSelector();
            drs.Dock = DockStyle.Fill;
            sf.Controls.Add(drs);
            // ManageOwnerForm is set after the selector is placed in the form, so the form is
            // available to the selector when the flag is set.
            drs.ManageOwnerForm = true;   
            drs.FieldSet = fieldSet;
            // Receives AppManager directly rather than GetAppManager.
            drs.SetDataSource(table, searchDataPropertyName, AppManager);

            // Layout is restored after the selector is filled and before the initial key is
            // located, so locating happens in the final window size.
            this.FormRestoreLayout(sf);            
            if (initialKeyValue != null)
            {
                drs.Locate(initialKeyValue);
            }
            if (sf.ShowDialog() == DialogResult.OK)
            {
                row = drs.SelectedRow;
                result = true;
            }
            // Layout is saved first, then the selector is released and disposed, then the form.
            // Saving after disposal would read bounds from a destroyed window.
            this.FormSaveLayout(sf);
            drs.Release();
            drs.Dispose();
            sf.Dispose();
            return result;
        }

        /// <summary>
        /// Row picker driven by a table controller. The form name and the saved column widths are
        /// both keyed by controller.ConfigID. The width restore happens before the dialog opens,
        /// and the width save happens after it closes on any result.
        /// </summary>
        public bool SelectDataRow(IDataTableController controller, string searchDataPropertyName, out DataRow row, object initialKeyValue = null)
        {
            row = null;
            bool result = false;
            Form sf = new Form();

            //setup form
            sf.Font = GetMainFormFont();
            sf.StartPosition = FormStartPosition.CenterParent;
            // For ConfigID 12 the form is named "Selector12", the same name a reference book with
            // that ID would use. Their saved layouts are told apart only by this name.
            sf.Name = "Selector" + controller.ConfigID;
            sf.Text = controller.GetDisplayName();

            //setup selector control
            DataRowSelectorController drs = new DataRowSelectorController();
            drs.Dock = DockStyle.Fill;
            sf.Controls.Add(drs);
            drs.ManageOwnerForm = true;
            drs.SetDataSource(controller, searchDataPropertyName);
            // Column widths are restored from the same Settings object they are saved to, under
            // the same ConfigID.
            drs.RestoreColumnsWidth(GetAppManager().Settings, controller.ConfigID);
            FormRestoreLayout(sf);
            // Assigned unconditionally, unlike the other overloads, which call Locate only when a
            // key is given. The selector receives null here when no key is passed.
            drs.InitialKeyValue = initialKeyValue;
            FormsTopMostDisable();
            if (sf.ShowDialog() == DialogResult.OK)
            {
                row = drs.SelectedRow;
                result = true;
            }
            // Widths and layout are saved whether the dialog was confirmed or cancelled.
            drs.SaveColumnsWidth(GetAppManager().Settings, controller.ConfigID);
            FormSaveLayout(sf);
            FormsTopMostRestore();
            drs.Release();
            drs.Dispose();
            sf.Dispose();
            return result;
        }

        /// <summary>
        /// Row picker over a reference book. It follows the controller overload: column widths are
        /// persisted under book.ConfigID and the form is named "Selector" plus that ID. It locates
        /// the initial key only when one is given and does not lower topmost windows.
        /// </summary>
        public bool SelectDataRow(GingerReferenceBook book, out DataRow row, object initialKeyValue = null)
        {
            row = null;
            bool result = false;
            Form sf = new Form();
            
            //setup form
            sf.Font = GetMainFormFont();
            sf.StartPosition = FormStartPosition.CenterParent;
            sf.Name = "Selector" + book.ConfigID;
            sf.Text = book.GetDisplayName();

            //setup selector control
            DataRowSelectorReference drs = new DataRowSelectorReference();
            drs.Dock = DockStyle.Fill;
            sf.Controls.Add(drs);
            drs.ManageOwnerForm = true;            
            drs.SetDataSource(book);
            drs.RestoreColumnsWidth(GetAppManager().Settings, book.ConfigID);
            FormRestoreLayout(sf);
            if (initialKeyValue != null)
            {
                drs.Locate(initialKeyValue);
            }
            if (sf.ShowDialog() == DialogResult.OK)
            {
                row = drs.SelectedRow;
                result = true;
            }
            drs.SaveColumnsWidth(GetAppManager().Settings, book.ConfigID);
            FormSaveLayout(sf);
            drs.Release();
            drs.Dispose();
            sf.Dispose();
            return result;
        }


        /// <summary>
        /// Modal selection from a parent/child reference book. It follows the same reuse logic as
        /// SelectReferenceItem but uses ParentChildReferenceItemSelectControl. The result is true
        /// only when the dialog ends with OK and an item is actually selected.
        /// </summary>
        private bool SelectReferenceItemChild(IReferenceBookChild book, out IReferenceItem selectedItem, object initialKeyValue = null)
        {
            selectedItem = null;
            bool result = false;
            // Same naming scheme as the flat book selector, so a hidden form left by either kind
            // of selector is found under this name.
            string formName = "Selector" + book.ConfigID;
            // As in SelectReferenceItem, a visible form with this name is not reused.
            Form sf = FindHiddenForm(formName);
            // A visible form with this name is already on screen, so a fresh form is built
            // instead.
            if (sf != null && sf.Visible)
                sf = null; // opened by popup list control
            ParentChildReferenceItemSelectControl f = null;

            if (sf != null)
            {
                // A reused hidden form must hold this selector type as its first control, or the
                // cast throws. The initial key and layout restore are applied only to newly built
                // forms, not to a reused one.
                f = (ParentChildReferenceItemSelectControl)sf.Controls[0];
            }
            else
            {
                //setup form
                sf = new Form();
                sf.Icon = WeldaRel.Properties.Resources.icoBookBlue;
                sf.Font = GetMainFormFont();
                sf.StartPosition = FormStartPosition.CenterParent;
                sf.Name = formName;
                sf.Text = book.GetDisplayName();
                sf.MinimizeBox = false;
                sf.MaximizeBox = false;

                //setup selector control
                f = new ParentChildReferenceItemSelectControl();
                f.ReferenceBook = book;
                f.OwnerForm = sf;
                f.Dock = DockStyle.Fill;
                f.InitialKeyValue = initialKeyValue;
                sf.Controls.Add(f);
                // Each time the dialog appears, focus moves to the start of the selector if it
                // implements IFocusingControl.
                sf.Shown += FormSelector_Shown;
                FormRestoreLayout(sf);
            }

            FormsTopMostDisable();
            // OK with no selected item still returns false.
            if (sf.ShowDialog() == DialogResult.OK)
            {
                selectedItem = f.SelectedItem;
                if (selectedItem != null)
                {
                    result = true;
                }
            }

            // The selector and the form are disposed on every call, including a reused hidden
            // form. Each found form therefore serves at most one dialog.
            FormSaveLayout(sf);
            f.Dispose();
            sf.Dispose();            
            FormsTopMostRestore();
            return result;
        }

        /// <summary>
        /// Child books are sent to SelectReferenceItemChild before any output is set. Flat books go
        /// through the flow below, which looks for a hidden form by name first and builds a new
        /// selector form only if none can be reused.
        /// </summary>
        public bool SelectReferenceItem(IReferenceBook book, out IReferenceItem selectedItem, object initialKeyValue = null)
        {
            if (book.IsChild)
            {
                return SelectReferenceItemChild((IReferenceBookChild)book, out selectedItem, initialKeyValue);
            }

            selectedItem = null;
            bool result = false;
            string formName = "Selector" + book.ConfigID;
            // A hidden form with this name can be reused. The check below discards one that is
            // currently visible.
            Form sf = FindHiddenForm(formName);

            if (sf != null && sf.Visible)
                sf = null; // opened by popup list control

            ReferenceItemSelectControl lc = null;

            // When a hidden form is reused, its first control must be a
            // ReferenceItemSelectControl. Its existing book binding and initial key are kept as
            // they are.
            if (sf != null)
            {
                lc = (ReferenceItemSelectControl)sf.Controls[0];
            }
            else
            {
                //setup form
                sf = new Form();
                

                sf.Icon = WeldaRel.Properties.Resources.icoBookBlue;                
                sf.Font = GetMainFormFont();
                sf.StartPosition = FormStartPosition.CenterParent;
                sf.Name = formName;
                sf.Text = book.GetDisplayName();
                sf.MinimizeBox = false;
                sf.MaximizeBox = false;
                //setup selector control
                lc = new ReferenceItemSelectControl();
                // A new form starts at the selector's designed size. FormRestoreLayout can then
                // replace this with saved bounds.
                sf.Width = lc.Width;
                sf.Height = lc.Height;

                lc.ReferenceBook = book;
                lc.OwnerForm = sf;            
                lc.Dock = DockStyle.Fill;
                lc.InitialKeyValue = initialKeyValue;
                sf.Controls.Add(lc);
                sf.Shown += FormSelector_Shown;
                FormRestoreLayout(sf);
            }

            // Topmost windows are lowered only around ShowDialog, and they are restored after both
            // disposals.
            FormsTopMostDisable();
            if (sf.ShowDialog() == DialogResult.OK)
            {
                selectedItem = lc.SelectedItem;
                if (selectedItem != null)
                {
                    result = true;
                }
            }

            FormSaveLayout(sf);
            lc.Dispose();
            sf.Dispose();            
            FormsTopMostRestore();
            return result;
        }

        /// <summary>
        /// Shown handler for selector forms. An empty form is ignored. Otherwise the first control
        /// gets focus at its start when it implements IFocusingControl.
        /// </summary>
        private void FormSelector_Shown(object sender, EventArgs e)
        {
            Form f = sender as Form;
            if (f.Controls.Count == 0)
            {
                return;
            }
            Control c = f.Controls[0];
            if (ReflectionUtils.InterfaceImplemented(c.GetType(), typeof(IFocusingControl)))
            {
                ((IFocusingControl)c).SetFocusToBegin();
            }
        }

        /// <summary>
        /// Modal selection from a data objects collection. A hidden FormDataCollectionSelector
        /// named "Selector" plus config.ID is reused. Otherwise a new one is built and bound to the
        /// collection. On OK, selectedContext is the form's ResultContext and the result is true.
        /// On any other result it is an empty context and the result is false.
        /// </summary>
        public bool SelectFromDataCollection(IGingerDataObjectsCollection collection, 
            ConfigItem config,
            out GingerContext selectedContext,
            int initialRowIndex = -1,
            DataBrowserSelectionMode mode = DataBrowserSelectionMode.Single)
        {
            bool result = false;
            string formName = "Selector" + config.ID;
            GingerDataObjectsGridBroswer f;
            // The as cast gives null when a form with this name exists but is not a
            // FormDataCollectionSelector, and a new selector is then built.
            FormDataCollectionSelector fs = FindHiddenForm(formName) as FormDataCollectionSelector;
            if (fs != null && fs.Visible)
                fs = null; // opened by popup list control

            // Binding, mode and initialRowIndex are applied only to a newly built form. A reused
            // hidden form keeps the collection and mode it was built with.
            if (fs == null)
            {
                fs = new FormDataCollectionSelector();

                fs.Description = config.Description;
                Image img = GetImage(config.ConfigImageID, GetAppManager().ConfigManager);
                fs.Font = GetMainFormFont();
                fs.StartPosition = FormStartPosition.CenterParent;
                fs.Name = formName;
                fs.Text = config.DisplayName;
                fs.MinimizeBox = false;
                fs.MaximizeBox = false;

                f = fs.Browser;

                // Any mode other than Single is treated as Multi.
                if (mode == DataBrowserSelectionMode.Single)
                {
                    f.SetDataCollection(collection, config, DataBrowserSelectionMode.Single, null);
                }
                else
                {
                    f.SetDataCollection(collection, config, DataBrowserSelectionMode.Multi, null);       
                }     
                
                // Stored on the form rather than applied immediately, so the row is chosen when
                // the form is shown.
                fs.InitialRowIndex = initialRowIndex;
                FormRestoreLayout(fs);                
            }

            FormsTopMostDisable();
            // Topmost windows are lowered only for the modal part. The form is disposed after its
            // layout is saved.
            if (fs.ShowDialog() == DialogResult.OK)
            {                
                selectedContext = fs.ResultContext;
                result = true;
            }
            else
            {
                selectedContext = new GingerContext();
                result = false;
            }

            FormSaveLayout(fs);
            fs.Dispose();            
            FormsTopMostRestore();
            return result;
        }

        /// <summary>
        /// Lets the user pick a row from one of several reference books attached to an entity. The
        /// form's name, "EntitySelector_" plus the entity ID, keys its saved layout.
        /// </summary>
        public bool SelectEntity(int entityID,  out GingerContext selectedContext)
        {
            bool result = false;
            FormMultiReferenceSelector f = new FormMultiReferenceSelector();

            f.Name = "EntitySelector_" + entityID;            
            // The books are fetched after the form is created, and the form is not shown unless
            // the check below passes.
            ConfigReferenceBook[] books = GetAppManager().ConfigManager.GetReferenceBooksOfEntity(entityID);

            // With zero or one book there is nothing to choose between: the method returns false
            // and an empty context without showing a dialog.
            if (books.Length <= 1)
            {
                selectedContext = new GingerContext();
                return false;
            }
            f.SetReferenceBooks(GetAppManager(), books);
            FormRestoreLayout(f);

            FormsTopMostDisable();
            if (f.ShowDialog() == DialogResult.OK)
            {
                selectedContext = f.ResultContext;
                result = true;
            }
            else
            {
                selectedContext = new GingerContext();
                result = false;
            }

            FormSaveLayout(f);
            f.Dispose();
            FormsTopMostRestore();
            return result;
        }

        /// <summary>
        /// Multi-select picker with checkboxes over every item of a book. Keys are handled as
        /// strings in both directions. On OK, selectedItems holds the keys of the checked rows in
        /// list order. On cancel it stays an empty array.
        /// </summary>
        public bool SelectReferenceItemKeysCollection(IReferenceBook book, out string[] selectedItems, string[] initialValues = null)
        {
            bool result = false;
            // A null initialValues becomes an empty list, so nothing starts checked.
            List<string> initialValuesList = new List<string>();
            if (initialValues != null)
            {
                initialValuesList.AddRange(initialValues);
            }
            selectedItems = new string[0];
            string formName = "Selector" + book.ConfigID;

            //setup form
            Form sf = new Form();
            sf.Icon = WeldaRel.Properties.Resources.icoBookBlue;
            sf.Font = GetMainFormFont();
            sf.StartPosition = FormStartPosition.CenterParent;
            sf.Name = formName;            
            sf.Text = book.GetDisplayName();

            //setup selector control
            ReferenceItemSelectControl lc = new ReferenceItemSelectControl();
            lc.ReferenceBook = book;
            lc.OwnerForm = sf;
            lc.Dock = DockStyle.Fill;
            // Virtual mode is switched off because the rows are added directly below. Every item
            // of the book is loaded into the list at once.
            lc.ListView.VirtualMode = false;
            lc.MultiSelect = true;
        
            // One row per item. Column 0 is the item's DisplayValue. Each later column takes its
            // value from the DataField stored in that column's Tag.
            for (int n = 0; n < book.Count; n++)
            {
                IReferenceItem itm = book[n];
                ListViewItem lvItm = new ListViewItem(itm.DisplayValue);
                // Starts at 1 because column 0 is filled by the ListViewItem text.
                for (int i = 1; i < lc.ListView.Columns.Count; i++)
                {
                    DataField df = (DataField)lc.ListView.Columns[i].Tag;
                    // Compound fields show the raw ToString of their display property. Simple
                    // fields are formatted through the field's GetDisplayValue.
                    if (df.IsCompaund)
                    {
                        lvItm.SubItems.Add(itm.GetPropertyValue(((DataFieldCompaund)df).DisplayFieldName).ToString());
                    }
                    else
                    {
                        lvItm.SubItems.Add(df.GetDisplayValue( itm.GetPropertyValue(df.FieldName)));
                    }
                }

                // Initial values are compared with key strings. With initialValues {"3","7"}, the
                // item with key 7 starts checked and the item with key 5 does not.
                lvItm.Checked = initialValuesList.Contains(itm.KeyValue.ToString());
                lvItm.Tag = itm;
               lc.ListView.Items.Add(lvItm);                
            }
            sf.Controls.Add(lc);
            sf.Shown += FormSelector_Shown;
            FormRestoreLayout(sf);

            FormsTopMostDisable();
            // The item is kept in each row's Tag, so the selected keys are read back from the
            // items rather than from the displayed text.
            if (sf.ShowDialog() == DialogResult.OK)
            {
                List<string> valuesList = new List<string>();
                foreach (ListViewItem lvItm in lc.ListView.CheckedItems)
                {
                    valuesList.Add(((IReferenceItem)lvItm.Tag).KeyValue.ToString());
                }
                selectedItems = valuesList.ToArray();
                result = true;
            }

            FormSaveLayout(sf);
            lc.Dispose();
            sf.Dispose();
            FormsTopMostRestore();
            return result;

        }

        /// <summary>
        /// Open-file dialog. fileName is empty unless the user confirms, and the result is true
        /// only on OK.
        /// </summary>
        public bool SelectFile(string filter, out string fileName, string initialFileName=null)
        {
            fileName = String.Empty;

            using (OpenFileDialog sf = new OpenFileDialog())
            {
                sf.Filter = filter;
                // A preset path is split into directory and file name.
                if (!string.IsNullOrEmpty(initialFileName))
                {
                    // Malformed path text makes the Path methods throw. The exception is
                    // swallowed, so the dialog opens without any preset.
                    try
                    {
                        sf.InitialDirectory = System.IO.Path.GetDirectoryName(initialFileName);
                        sf.FileName = System.IO.Path.GetFileName(initialFileName);
                    }
                    catch
                    {

                    }
                }
                if (sf.ShowDialog() == DialogResult.OK)
                {
                    fileName = sf.FileName;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Single-item picker. With inList true, it uses the list selector with extra columns, an
        /// initial value and the visual styler. With inList false, it uses InputUtils.SelectItem,
        /// which receives neither additionalProperties nor initialValue. Both branches restore
        /// topmost windows before returning.
        /// </summary>
        public bool SelectItem(object[] items, string caption, string description, out object selectedItem, string displayPropertyName, bool inList = false, string[] additionalProperties = null, object initialValue = null)
        {
            FormsTopMostDisable();
            // The list selector is the only branch that receives the visual styler.
            if (inList)
            {
                if (InputUtils.SelectItemInList(items, caption, description, out selectedItem, displayPropertyName, additionalProperties, initialValue, GetVisualStyler()))
                {
                    FormsTopMostRestore();
                    return true;
                }
                else
                {
                    // On cancel selectedItem is forced to null, whatever InputUtils left in it.
                    selectedItem = null;
                    FormsTopMostRestore();
                    return false;
                }
            }
            else
            {
                if (InputUtils.SelectItem(items, caption, description, out selectedItem, displayPropertyName))
                {
                    FormsTopMostRestore();
                    return true;
                }
                else
                {
                    selectedItem = null;
                    FormsTopMostRestore();
                    return false;
                }
            }
        }

        /// <summary>
        /// Multi-item picker. On cancel, selectedItems is an empty array rather than null, so
        /// callers can iterate it without a null check.
        /// </summary>
        public bool SelectItems(object[] items, string caption, string description, out object[] selectedItems, string displayDataPropertyName,  object[] initialValues = null)
        {
            FormsTopMostDisable();
            List<object> selItems;
            if (InputUtils.SelectItems(items, caption, description, out selItems, initialValues, displayDataPropertyName))
            {
                selectedItems = selItems.ToArray();
                FormsTopMostRestore();
                return true;
            }
            else
            {
                // The empty array replaces whatever list InputUtils produced.
                selectedItems = new object[0];
                FormsTopMostRestore();
                return false;
            }
        }

        /// <summary>
        /// Same flow as the overload above, but captions and display settings come from the
        /// selecting model.
        /// </summary>
        public bool SelectItems(object[] items, SelectingViewModel selectingModel, out object[] selectedItems, object[] initialValues = null)
        {
            FormsTopMostDisable();
            List<object> selItems;
            if (InputUtils.SelectItems(items, selectingModel, out selItems, initialValues))
            {
                selectedItems = selItems.ToArray();
                FormsTopMostRestore();
                return true;
            }
            else
            {
                selectedItems = new object[0];
                FormsTopMostRestore();
                return false;
            }
        }


        /// <summary>
        /// The caption is a fixed prompt string and the description is empty. Neither the visual
        /// styler nor topmost handling is applied.
        /// </summary>
        public bool SelectString(string[] items, out string result)
        {
            result = string.Empty;            
            return InputUtils.SelectString(items, "Выберите значение", string.Empty, out result);
        }

        #endregion Dialogs

        /// <summary>
        /// Wraps the document in a new DocumentContainer and shows it in the main panel. The result
        /// is always true, even when Show fails and reports an error.
        /// </summary>
        public bool ShowDocument(IGingerDocument document)
        {
            VisualStyler vs = GetVisualStyler();
            DocumentContainer dc = new DocumentContainer();
            // Read-only and editable documents get different background colours from the visual
            // styler.
            if (document.IsReadOnly())
            {                
                dc.SetContainerBackColor(vs.DocumentBackColorReadOnly);
            }
            else
            {                
                dc.SetContainerBackColor(vs.DocumentBackColorEditable);
            }
            dc.SetDocument(document);
            // The image is resolved here from the document's configuration, and Show resolves it
            // again from the container.
            Show(dc, VisualElementLocation.Main, GetImageSmall(document.Configuration));
            return true;
        }

        /// <summary>
        /// Closes the first main-panel DocumentContainer whose type ID equals documentTypeID and
        /// whose document ID matches docID as a string. Other matching tabs stay open. When nothing
        /// matches, nothing happens.
        /// </summary>
        public void CloseDocument(int documentTypeID, object docID)
        {
            Control[] docs = MainForm.SelectControls(VisualElementLocation.Main, typeof(DocumentContainer), new GingerContext());
            foreach (Control c in docs)
            {
                DocumentContainer dc = c as DocumentContainer;
                if(dc!=null)
                {
                    // The type ID is compared with Equals on the value and the document ID by
                    // string form, so a docID of 7 and a stored "7" match.
                    if (dc.DocumentTypeID.Equals(documentTypeID) && dc.DocumentID.ToString().Equals(docID.ToString()))
                    {
                        CloseControl(c);
                        return;
                    }
                }
            }
            return;
        }


        /// <summary>
        /// Brings forward the centre-panel tab showing the given document. Any control implementing
        /// IVisualDocumentElement qualifies, not only DocumentContainer. The result is false when
        /// docID is null, which also raises a warning, and false when no tab matches.
        /// </summary>
        public virtual bool ActivateDocument(int DocTypeID, object DocID)
        {
            // Checked first because docID.ToString() below would throw on null.
            if (DocID == null)
            {
                AppManager.SendMessage("Не задан номер документа", "Ошибка", MessageLevel.Warning);
                return false;
            }
            Control [] docs = MainForm.GetControls(MainFormPanels.center);            
            for (int i = 0; i < docs.Length;i++ )
            {                
                // Controls without a document, or with a document of another type, are skipped
                // before IDs are compared.
                if (ReflectionUtils.InterfaceImplemented(docs[i].GetType(), typeof(IVisualDocumentElement)))
                {
                    IVisualDocumentElement v = (IVisualDocumentElement)docs[i];
                    if (v.Document != null && v.Document.DocumentTypeID == DocTypeID)//== type
                    {
                        // IDs are compared as strings, so an int 42 and the string "42" refer to
                        // the same document.
                        if ((v.Document.DocumentID).ToString() == DocID.ToString())//== doc 
                        {
                            MainForm.ActivateControlMain(docs[i]);
                            return true;
                        }
                    }
                }
 
            }
            return false;
        }
    
        /// <summary>
        /// Adds a button to the main form's quick toolbar and returns it so the caller can attach
        /// handlers.
        /// </summary>
        public virtual ToolStripButton AddQuickButton(string text, Image img, string toolTipText=null)
        {            
            ToolStripButton tb = new ToolStripButton(text, img);
            // The display style depends only on whether toolTipText is empty: empty shows image
            // and text, non-empty shows the image alone.
            if(string.IsNullOrEmpty( toolTipText))
            {
                tb.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            }
            else
            {
                tb.DisplayStyle = ToolStripItemDisplayStyle.Image;          
            }            
            MainForm.QuickButtonsToolStrip.Items.Add(tb);            
            return tb;
        }

        /// <summary>
        /// Keeps at most one wait window on screen. An open FormWait gets the new description and
        /// is shown again; otherwise a new one is created.
        /// </summary>
        public void ShowWait(string description)
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f.GetType().Equals(typeof (FormWait)))
                {
                    FormWait fw = f as FormWait;
                    fw.Description = description;
                    fw.Visible = true;
                    fw.Focus();
                    fw.Invalidate();
                    // DoEvents processes pending window messages, so the wait window paints even
                    // though the caller is about to keep the UI thread busy.
                    Application.DoEvents();
                    return;
                }
            }
            // Reached only when no FormWait is open.
            FormWait fw1 = new FormWait();
            fw1.Description = description;
            fw1.Show();
            fw1.Focus();
            fw1.Invalidate();
            Application.DoEvents();
        }
        /// <summary>
        /// Updates only a wait window that already exists. When none is open, nothing is created.
        /// </summary>
        public void ShowWaitDuring(string newDescription)
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f.GetType().Equals(typeof(FormWait)))
                {
                    FormWait fw = f as FormWait;
                    fw.Description = newDescription;
                    fw.Visible = true;
                    fw.Focus();
                    fw.Invalidate();
                    Application.DoEvents();
                    return;
                }
            }
        }

        /// <summary>
        /// Removes the wait window by disposing each FormWait found among the open forms.
        /// </summary>
        public void ShowWaitEnd()
        {
            for (int i = 0; i < Application.OpenForms.Count; i++)
            {
                if (Application.OpenForms[i].GetType().Equals(typeof(FormWait)))
                {
                    Application.OpenForms[i].Dispose();
                }
            }

        }

        /// <summary>
        /// The update control gets its manager and is prepared before it is placed, so it has its
        /// content when the tab appears.
        /// </summary>
        public void ViewUpdateWin()
        {
            UpdateGingerCtrl uc = new UpdateGingerCtrl();
            uc.AppManager = GetAppManager();
            uc.Prepare();
            Show(uc, VisualElementLocation.Main);
        }
        /// <summary>
        /// Opens the application's home folder through the shell.
        /// </summary>
        public void ViewHomePath()
        {
            ShellUtils.OpenFile(GetAppManager().HomePath);
        }

        /// <summary>
        /// Shows a list in a grid. The default Separate location opens a plain non-modal 640x480
        /// window centred on the screen. Any other location goes through ShowControlInTab, which
        /// ignores Dialog.
        /// </summary>
        public void ViewGingerDataList(IGingerDataList lst, VisualElementLocation location= VisualElementLocation.Separate)
        {
            GingerDataGridView gv = GridUtils.CreateGridView(lst);

            
            // Only the separate window sets Dock to Fill on the grid. In a tab, the grid keeps its
            // own docking.
            if (location == VisualElementLocation.Separate)
            {
                Form f = new Form();
                f.Text = "Просмотр данных";
                f.ClientSize = new Size(640,480);
                f.StartPosition = FormStartPosition.CenterScreen;
                gv.Dock = DockStyle.Fill;
                f.Controls.Add(gv);
                f.Show();
            }
            else
            {
                ShowControlInTab(gv, location, "Просмотр данных");
            }
        }

        /// <summary>
        /// Always opens a new browser tab in the main panel. The caption comes from the browser
        /// after the controller is assigned.
        /// </summary>
        public virtual void ViewDataTableController(IDataTableController controller)
        {
            TableControllerBrowser tcb = new TableControllerBrowser();
            tcb.TableController = controller;
            MainForm.ShowControlMain(tcb, tcb.Caption, global::WeldaRel.Properties.Resources.table_sql, true);
        }
        /// <summary>
        /// Creates and binds a browser without placing it. The caller decides where to show it.
        /// </summary>
        public virtual IVisualGingerDataBrowser CreateDataBrowser(IGingerDataObjectsCollection collection, ConfigItem config, DataBrowserSelectionMode selectionMode = default(DataBrowserSelectionMode))
        {
            GingerDataObjectsGridBroswer wf = new GingerDataObjectsGridBroswer();
            wf.SetDataCollection(collection, config, selectionMode,null);
            return wf;
        }


        /// <summary>
        /// Creates a browser, opens it as a closeable main tab and returns it. A null caption falls
        /// back to config.DisplayName.
        /// </summary>
        public virtual IVisualGingerDataBrowser ViewDataCollection(IGingerDataObjectsCollection collection, ConfigItem config, DataBrowserSelectionMode selectionMode = default(DataBrowserSelectionMode), string caption = null)
        {
            GingerDataObjectsGridBroswer wf = new GingerDataObjectsGridBroswer();
            wf.SetDataCollection(collection, config, selectionMode,null);      
            // Only null triggers the fallback. An empty caption is used as it is.
            MainForm.ShowControlMain(wf, caption == null ? config.DisplayName : caption, GetImageSmall(config), true);            
            return wf;
        }

        /// <summary>
        /// Gathers matching controls from the four panels in the order main, left, bottom, right,
        /// and then from separate windows. In separate windows the type must match exactly, because
        /// subclass search is off there.
        /// </summary>
        private List<Control> GetAllVisibleControls(Type type, GingerContext context)
        {
            List<Control> controls = new List<Control>();

            // Main
            controls.AddRange(MainForm.SelectControls(VisualElementLocation.Main, type, context));
            // Left
            controls.AddRange(MainForm.SelectControls(VisualElementLocation.Left, type, context));
            // Bottom
            controls.AddRange(MainForm.SelectControls(VisualElementLocation.Bottom, type, context));
            // Right
            controls.AddRange(MainForm.SelectControls(VisualElementLocation.Right, type, context));
            // Separate
            controls.AddRange(SelectControlsInSeparateForms(type, context));
            // The result may contain several controls, in the order the locations were searched.
            return controls;
        }


        /// <summary>
        /// Refreshes every table browser whose TableControllerID property equals
        /// controllerConfigID, in all four panels and in separate windows.
        /// </summary>
        public void ResetControllerView(int controllerConfigID, object keyValue = null)
        {            
            List<Control> controls = new List<Control>();

            // Main
            controls.AddRange(MainForm.SelectControls(VisualElementLocation.Main, typeof(ITableBrowserViewer), new GingerContext("TableControllerID", controllerConfigID)));
            // Left
            controls.AddRange(MainForm.SelectControls(VisualElementLocation.Left, typeof(ITableBrowserViewer), new GingerContext("TableControllerID", controllerConfigID)));
            // Bottom
            controls.AddRange(MainForm.SelectControls(VisualElementLocation.Bottom, typeof(ITableBrowserViewer), new GingerContext("TableControllerID", controllerConfigID)));
            // Right
            controls.AddRange(MainForm.SelectControls(VisualElementLocation.Right, typeof(ITableBrowserViewer), new GingerContext("TableControllerID", controllerConfigID)));
            // Separate
            controls.AddRange(SelectControlsInSeparateForms(typeof(ITableBrowserViewer), new GingerContext("TableControllerID", controllerConfigID)));
  
            // The same key rule applies to every browser found: without a key the whole grid is
            // reset, and with a key only that row is refreshed.
            foreach (Control c in controls)
            {
                // A null keyValue means "reload everything", so callers pass a key only for a
                // single changed row.
                if (keyValue == null)
                {
                    ((ITableBrowserViewer)c).ResetGrid();
                }
                else
                {
                    ((ITableBrowserViewer)c).RefreshItem(keyValue);
                }
            }            
        }

        /// <summary>
        /// Returns the same controls as GetAllVisibleControls, typed as objects.
        /// </summary>
        public virtual object [] GetVisibleObjects(Type type, GingerContext propertiesContext)
        {
            return GetAllVisibleControls(type, propertiesContext).ToArray();
        }

        /// <summary>
        /// Returns the documents open in the main panel or in separate windows whose container has
        /// the given DocumentTypeID and DocumentID properties. Subclasses match during the search.
        /// </summary>
        public IGingerDocument[] FindVisibleDocument(int documentTypeID, object docID)
        {
            List<Control> controls = new List<Control>();
            GingerContext context = new GingerContext();
            context.Add("DocumentTypeID", documentTypeID);
            context.Add("DocumentID", docID);         
            
            // Main
            controls.AddRange(MainForm.SelectControls(VisualElementLocation.Main, typeof(DocumentContainer), context,true));
            // Separate 
            controls.AddRange(SelectControlsInSeparateForms(typeof(DocumentContainer), context, true));
   
            // Only containers whose type is exactly DocumentContainer are returned. Subclass
            // containers found by the search are dropped here.
            List<IGingerDocument> docs = new List<IGingerDocument>();
            foreach (Control c in controls)
            {
                if (c.GetType().Equals(typeof(DocumentContainer)))
                {
                    docs.Add(((DocumentContainer)c).Document);
                }
            }
            return docs.ToArray();
        }

        /// <summary>
        /// Refreshes every open container for the document in the main panel and in separate
        /// windows, including subclass containers. Title and child views are reset, and the
        /// document itself is not reloaded here.
        /// </summary>
        public virtual void ReloadOpenedDocument(int documentTypeID, int docID)
        {
            List<Control> controls = new List<Control>();
            GingerContext context = new GingerContext();
            context.Add("DocumentTypeID", documentTypeID);
            context.Add("DocumentID", docID);
            // Main
            controls.AddRange(MainForm.SelectControls(VisualElementLocation.Main, typeof(DocumentContainer), context,true));
            // Separate
            controls.AddRange(SelectControlsInSeparateForms(typeof(DocumentContainer), context, true));

            // The title is reset before the child views of each container.
            for (int i = 0; i < controls.Count; i++)
            {
                ((DocumentContainer)controls[i]).ResetTitle();
                ((DocumentContainer)controls[i]).ResetChild();
            }
        }
        

        /// <summary>
        /// Returns the document of the active main tab when that tab is a DocumentContainer or a
        /// subclass. Otherwise, and when no tab is active, it returns null.
        /// </summary>
        public IGingerDocument GetActiveDocument()
        {
            Control activeDocument = MainForm.GetActiveControl(VisualElementLocation.Main);
            if (activeDocument == null)
            {
                return null;
            }
            // Any other control in the active tab counts as "no document".
            if (activeDocument.GetType().IsTypeOrSubClass(typeof(DocumentContainer), null))
            {
                return ((DocumentContainer)activeDocument).Document;
            }
            return null;
        }

        public object GetActiveTabObject()
        {
            return MainForm.GetActiveControl(VisualElementLocation.Main);
        }

        /// <summary>
        /// Finds a resource of this assembly by name and runtime type. On success, result holds the
        /// value; otherwise result is null and the method returns false.
        /// </summary>
        public static bool GetResource(string resourceName, Type resType, out object result)
        {
            // The invariant-culture set is requested with createIfNotExists and tryParents both
            // true, so it is loaded on first use and falls back to parent cultures.
            ResourceSet resources = global::WeldaRel.Properties.Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
            foreach (DictionaryEntry dictionaryEntry2 in resources)
            {
                // The runtime type must equal resType exactly. A bitmap resource, whose runtime
                // type is Bitmap, is not found when typeof(Image) is passed.
                if ((dictionaryEntry2.Key.ToString() == resourceName) && dictionaryEntry2.Value.GetType().Equals(resType))
                {
                    result = dictionaryEntry2.Value;
                    return true;
                }                
            }
            result = null;
            return false;
        }
        

        /// <summary>
        /// Reads an image out of a .resources stream embedded in another assembly. The assembly
        /// name, stream name and entry key come from config. A null config returns null. A missing
        /// assembly or stream makes this throw, which is why Show catches exceptions around image
        /// loading.
        /// </summary>
        public static Image GetImage(ConfigImageResource config) 
        {
            if (config == null)
            {
                return null;
            }
            // The using block disposes the reader, and the stream with it, even when the loop
            // returns early.
            using (ResourceReader reader = new ResourceReader(Assembly.Load(config.AssemblyName).GetManifestResourceStream(config.ResourceName)))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    if (entry.Key.ToString().Equals(config.KeyName))
                    {
                        // The first entry with the key wins. If its value is not an Image, the
                        // method returns null rather than searching on.
                        return entry.Value as Image;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Chooses a menu item icon. Development-only items always get the wrench icon. Next comes
        /// an image configured for the item, the big or small ID depending on bigImage. Last comes
        /// a fallback chosen by Action, where None gives null and any action not listed below gets
        /// the component icon.
        /// </summary>
        public static Image GetImage(ConfigMenuItem config, bool bigImage = true)
        {
            // This test comes first, so a configured image is never used for development-only
            // items.
            if (config.DevelopeOnly)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.wrench_32;
                }
                else
                {
                    return global::WeldaRel.Properties.Resources.wrench;
                }
            }
            ConfigImageResource resource = null;
            // Take first image associated with config item
            if (bigImage)
            {
                // Big icons use ConfigBigImageID and small icons use ConfigImageID, so an item can
                // have different artwork at each size.
                resource = config.ConfigManager.ImageResources.Find(config.ConfigBigImageID);
            }
            else
            {
                resource = config.ConfigManager.ImageResources.Find(config.ConfigImageID);
            }
            // A configured resource is returned even if loading it yields null, so the fallback
            // icons below apply only when no resource is configured.
            if (resource != null)
            {
                return global::WeldaRel.VisualComponentManagerWinForms.GetImage(resource);
            }
            // Items without an action get no icon at all rather than the generic component icon.
            if (config.Action == MenuActionType.None)
            {
                return null;
            }
            else if (config.Action == MenuActionType.DBNavig)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.table_sql_32_shadow;
                }
                else
                {
                    return global::WeldaRel.Properties.Resources.table_sql;
                }

            }
            else if (config.Action == MenuActionType.Flash)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.flash_32_shadow;
                }
                else
                {
                    return global::WeldaRel.Properties.Resources.flash;
                }

            }
            else if (config.Action == MenuActionType.TabProperties)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.component_32_shadow;
                }
                else
                {
                    return global::WeldaRel.Properties.Resources.component;
                }
            }
            else if (config.Action == MenuActionType.Document)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.document_32_shadow;
                }
                else
                {
                    return global::WeldaRel.Properties.Resources.document;
                }
            }
            else if (config.Action == MenuActionType.Table)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.table_sql_32_shadow;
                }
                else
                {
                    return global::WeldaRel.Properties.Resources.table_sql;
                }
            }
            else if (config.Action == MenuActionType.OpenUrl)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.flash_32_shadow;
                }
                else
                {
                    return global::WeldaRel.Properties.Resources.flash;
                }

            }
            else if (config.Action == MenuActionType.WindowNativeString)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.flash_32_shadow;
                }
                else 
                {
                    return global::WeldaRel.Properties.Resources.flash;
                }

            }
            else if (config.Action == MenuActionType.WindowHtml)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.flash_32_shadow;
                }
                else 
                {
                    return global::WeldaRel.Properties.Resources.flash;
                }

            }
            else if (config.Action == MenuActionType.WindowEntityDocumentBrowser)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.flash_32_shadow;
                }
                else 
                {
                    return global::WeldaRel.Properties.Resources.flash;
                }

            }
            else if (config.Action == MenuActionType.OpenFormCreateDocument)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.document_new_32_shadow;
                }
                else
                {
                    return global::WeldaRel.Properties.Resources.document_new;
                }
            }
            else if (config.Action == MenuActionType.ShowReference)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.book_32;
                }
                else
                {
                    return global::WeldaRel.Properties.Resources.book_16;
                }
            }
            else if (config.Action == MenuActionType.OpenDataTable)
            {
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.table_32;
                }
                else
                {
                    return global::WeldaRel.Properties.Resources.table_16;
                }

            }
            else 
            {
                // Actions without their own branch get the component icon.
                if (bigImage)
                {
                    return global::WeldaRel.Properties.Resources.component_32_shadow;
                }
                else
                {
                    return global::WeldaRel.Properties.Resources.component;
                }
            }
        }

        /// <summary>
        /// Returns the image registered under resourceID in the manager's image resources. It
        /// returns null for ID 0, for a null manager and for an ID that is not registered.
        /// </summary>
        public static Image GetImage(int resourceID, ConfigurationManager manager)
        {
            // ID 0 is treated as "no image" and is not looked up.
            if (resourceID == 0)
            {
                return null;
            }
            if (manager == null)
            {
                return null;
            }
            ConfigImageResource ir = manager.ImageResources.Find(resourceID);
            if (ir == null)
            {
                return null;
            }
            return VisualComponentManagerWinForms.GetImage(ir);
        }

        /// <summary>
        /// Returns an item's 16-pixel icon: its configured image if it has one, otherwise one
        /// derived from the item's configuration class.
        /// </summary>
        public static Image GetImageSmall(ConfigItem item)
        {
            ConfigImageResource ir = item.ConfigManager.ImageResources.Find(item.ConfigImageID);
            // The is tests run in this order. An item whose class derives from more than one of
            // the listed classes gets the icon of the first one that matches.
            if (ir == null)
            {
                // Computed values
                if (item is ConfigDataTableController)
                {
                    return global::WeldaRel.Properties.Resources.table_sql;
                }
                else if (item is ConfigDocument)
                {
                    return global::WeldaRel.Properties.Resources.document;
                }
                else if (item is ConfigDataPresentation)
                {
                    return global::WeldaRel.Properties.Resources.table_sql_view;
                }
                else if (item is ConfigReferenceBook)
                {
                    return global::WeldaRel.Properties.Resources.book_16;
                }
                else if (item is ConfigDataListController)
                {
                    return global::WeldaRel.Properties.Resources.table_16;
                }
                else if (item is ConfigGingerComponent)
                {
                    return global::WeldaRel.Properties.Resources.component;
                }
                else if (item is ConfigImageResource)
                {
                    return VisualComponentManagerWinForms.GetImage(item as ConfigImageResource);
                }
                else
                {
                    return null;
                }                
            }
            else
            {
                return VisualComponentManagerWinForms.GetImage(ir);                
            }
        }

        /// <summary>
        /// Icon for a configured command by method: Select, Insert, Update and Delete each have
        /// their own, and any other method gets the flash icon.
        /// </summary>
        public static Image GetDevelopmentImage(ConfigCommand cmdConfig)
        {
            if (cmdConfig.Method == CommandMethod.Select)
            {
                return global::WeldaRel.Properties.Resources.table_sql;
            }
            else if (cmdConfig.Method == CommandMethod.Insert)
            {
                return global::WeldaRel.Properties.Resources.db_insert;
            }
           else if (cmdConfig.Method == CommandMethod.Update)
           {
               return global::WeldaRel.Properties.Resources.db_edit;
           }
           else if (cmdConfig.Method == CommandMethod.Delete)
           {
               return global::WeldaRel.Properties.Resources.db_delete;
           }
            else 
            {
                return global::WeldaRel.Properties.Resources.flash;
            }            
        }

        /// <summary>
        /// Shows error entries in a message log viewer. For Main, a new viewer tab is always
        /// created.
        /// </summary>
        public virtual void ViewMessages(ErrorInfoItem[] items, VisualElementLocation location)
        {
            // Find MessageLog
            if (location != VisualElementLocation.Main)
            {
                // For other locations, the first MessageLogViewer at that location is reused and
                // refilled.
                Control c = MainForm.FindControl(location, typeof(MessageLogViewer), new GingerContext());
                if (c == null)
                {
                    // A newly created viewer always goes to the bottom panel, even when location
                    // is Left or Right.
                    MessageLogViewer wf = new MessageLogViewer();
                    wf.Caption = WeldaRel.Properties.Resources.strMessages;
                    wf.ShowErrorInfos(items);
                    
                    MainForm.ShowControlBottom(wf, wf.Caption, WeldaRel.Properties.Resources.debug_view, true);
                }
                else
                {
                    ((MessageLogViewer)c).ShowErrorInfos(items);
                }
            }
            else
            {
                // Main never reuses a viewer, so each call opens another tab.
                MessageLogViewer wf = new MessageLogViewer();
                wf.Caption = WeldaRel.Properties.Resources.strMessages;
                wf.ShowErrorInfos(items);
                MainForm.ShowControlMain(wf, wf.Caption, WeldaRel.Properties.Resources.debug_view, true);
            }

        }

        /// <summary>
        /// Renders the error message as HTML in a browser control shown in a closeable main tab.
        /// </summary>
        public void ViewMessageHTML(ErrorInfoItem errorItem)
        {
            System.Windows.Forms.WebBrowser uc = new System.Windows.Forms.WebBrowser();
            uc.Navigate("аbout.blank");
            uc.DocumentText = errorItem.Message;

            ShowControlInMain(uc, errorItem.Caption, true);            
        }

        /// <summary>
        /// Icon given to the editor windows built in EditWithComponent.
        /// </summary>
        protected virtual Icon GetIcon()
        {
            return MainForm.Icon;
        }

        /// <summary>
        /// Edits a value with a field editor component. On OK, outValue receives the component's
        /// output and the result is true. Otherwise outValue stays null and the result is false.
        /// Topmost windows are lowered at the start and restored on every path.
        /// </summary>
        public bool EditWithComponent(IDataFieldEditorComponent comp, object inValue, out object outValue, GingerContext context = null)
        {
            FormsTopMostDisable();
            outValue = null; 
            // A component that is itself a Form is shown modally as it is, with no layout restore
            // or event wiring.
            if (comp is Form)
            {
                comp.SetInitialValue(inValue, context);
                if (((Form)comp).ShowDialog() == DialogResult.OK)
                {
                    outValue = comp.GetOutputValue();                    
                    FormsTopMostRestore();
                    return true;
                }
                FormsTopMostRestore();
                return false;
            }
            else if (comp is Control)
            {
                // A plain control is hosted in a temporary dialog form named "Selector_" plus its
                // ConfigID, and the using block disposes that form.
                using (Form f = new Form())
                {
                    f.StartPosition = FormStartPosition.CenterScreen;
                    f.Name = "Selector_" + comp.ConfigID;
                    f.Font = GetMainFormFont();
                    f.Text = comp.Field.Caption;

                    // The client size is read before Dock is changed, so the form opens at the
                    // control's own size until FormRestoreLayout applies saved bounds.
                    Size s = ((Control)comp).ClientSize;
                    ((Control)comp).Dock = DockStyle.Fill;
                    f.ClientSize = s;
                    f.MinimizeBox = false;
                    f.MaximizeBox = false;
                    f.Icon = GetIcon();
                    comp.SetInitialValue(inValue, context);
                    // The component's Apply and Cancel events close the form with OK or Cancel,
                    // which is what ShowDialog reports back.
                    comp.Apply += Comp_Apply;
                    comp.Cancel += Comp_Cancel;
                    f.Controls.Add((Control)comp);
                    FormRestoreLayout(f);
                    // Focus moves to the start of the editor every time the form is activated, not
                    // only the first time.
                    f.Activated += EditorForm_Activated;
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        outValue = comp.GetOutputValue();                        
                        FormsTopMostRestore();
                        return true;
                    }
                    FormsTopMostRestore();
                    return false;
                }
            }
            else
            {
                // Components that are neither a Form nor a Control are reported as a configuration
                // error.
                GetAppManager().SendConfigurationError("Only control supported");
                FormsTopMostRestore();
                return false;
            }
        }

        /// <summary>
        /// Activated handler for editor forms. A sender that is not a Form is ignored. The first
        /// control gets focus at its start when it implements IFocusingControl.
        /// </summary>
        private void EditorForm_Activated(object sender, EventArgs e)
        {
            Form f = sender as Form;
            if (f == null)
            {
                return;
            }
            if (f.Controls.Count > 0 && f.Controls[0] is IFocusingControl)
            {
                ((IFocusingControl)f.Controls[0]).SetFocusToBegin();
            }
        }


        /// <summary>
        /// Edits a string with the editor type configured for the field. A null context is replaced
        /// by an empty one before the call.
        /// </summary>
        public bool EditByEditorType(DataFieldWithCustomEditor field, string initString, out string result, GingerContext context)
        {
            GingerContext cnt;
            if (context == null)
            {
                cnt = new GingerContext();
            }
            else
            {
                cnt = context;
            }
            return InputUtils.EditStringWithEditor(field.EditorType, initString, field.Caption, field.Description,  cnt, out result);
        }

        /// <summary>
        /// Cancel handler for hosted editors. The layout of the host form is saved unless the
        /// editor sits in the main window, and then the form is closed.
        /// </summary>
        private void Comp_Cancel(object sender, EventArgs e)
        {
            Form f = ((Control)sender).FindForm();
            if (f != MainForm)
            {
                FormSaveLayout(f);
            }

            // EditWithComponent reads the dialog result from ShowDialog after the form has closed.
            f.Close();
            f.DialogResult = DialogResult.Cancel;
        }

        private void Comp_Apply(object sender, EventArgs e)
        {
            Form f = ((Control)sender).FindForm();
            if (f != MainForm)
            {
                FormSaveLayout(f);
            }

            f.Close();
            f.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Builds value controllers for the component's user properties and edits them in an
        /// InputParams dialog. Values are written back to the component only on OK.
        /// </summary>
        public bool EditUserProperties(IGingerComponent c)
        {
            ValueControllerSet vc = GetAppManager().GetValueControllerForUserProperties(c);
            if (ExecuteValuesDialog(vc, c.GetDisplayName(), c.GetDescription(), InputDialogType.InputParams))
            {
                GetAppManager().SetPropertiesValuesFromValueController(c, vc);                    
                return true;
            }
            return false;                
        }


        #region Configurator

        /// <summary>
        /// Only one configurator tree is kept in the left panel. An open one is brought forward
        /// instead of creating a second.
        /// </summary>
        public virtual void ShowConfigurator()
        {
            // An empty context matches any ConfigurationTreeViewControl there.
            if (MainForm.ActivateControl(MainFormPanels.left, typeof(ConfigurationTreeViewControl), new GingerContext()))
            {
                return;
            }
            ConfigurationTreeViewControl stv = new ConfigurationTreeViewControl();
            stv.ResetTreeView(GetAppManager());
            MainForm.ShowControlLeft(stv, "Конфигуратор", null, true);            
        }

        /// <summary>
        /// Opens a property editor for a configuration item in the main panel. An existing editor
        /// whose item has the same runtime type and the same ID is activated instead.
        /// </summary>
        public virtual void ShowConfigItemProperties(ConfigItem item)
        {
            foreach (Control c in MainForm.SelectControls(VisualElementLocation.Main, typeof(ConfigItemEditor), new GingerContext()))
            {

                ConfigItemEditor citem = c as ConfigItemEditor;
                if (citem != null)
                {
                    // Both the type and the ID must match. Items of different classes that share
                    // an ID get separate editors.
                    if (citem.Item.GetType().Equals(item.GetType()))
                    {
                        if (citem.Item.ID.Equals(item.ID))
                        {
                            MainForm.ActivateControlMain(citem);
                            return;
                        }
                    }
                }
            }            
            
            // Reached only when no matching editor was found.
            ConfigItemEditor ci = new ConfigItemEditor();
            ci.Item = item;
            ci.AppManager = GetAppManager();            
            MainForm.ShowControlMain(ci, item.GetDevelopmentName(), WeldaRel.Properties.Resources.component, true);            
            return;
        }
        protected virtual void ShowControlInMain(Control c, string caption, bool allowClose, Image img=null)
        {
            MainForm.ShowControlMain(c, caption, img, allowClose);
        }

        /// <summary>
        /// Opens an editor for a collection-valued property of a configuration item. An open editor
        /// is found through its ParentObject and EditPropertyName properties. A property that is
        /// neither a regular nor an extended property of the item is ignored silently.
        /// </summary>
        public void ShowConfigItemsCollectionEditor(ConfigItem item, string propertyName)
        {
            PropertyInfo p = item.GetType().GetProperty(propertyName);

            //setup context
            GingerContext context = new GingerContext();
            context.Add("ParentObject", item);
            context.Add("EditPropertyName", propertyName);
            // Activating an existing editor for the same item and property avoids opening two
            // editors on one value.
            if (ActivateControl(VisualElementLocation.Main, typeof(ConfigItemsCollectionEditor), context))
            {
                return;
            }

            // Loads the item's component properties so the property description for propertyName
            // can be passed to the editor.
            ConfigComponentPropertiesSet set = new ConfigComponentPropertiesSet();
            set.Retrieve(item, true);
            ConfigComponentProperty compProp = set.Find(propertyName);
            bool useOldInterface = false;
            // When the regular set has no entry, an extended property gets a set built for that
            // property alone and a warning message, and its Apply is later routed to the extended
            // handler.
            if (compProp == null)
            {
                // Check also extended properties:
                if (item.IsExtendedProperty(propertyName))
                {
                    GetAppManager().SendMessage("Use old interface", "Not ready yet", MessageLevel.Warning);
                    compProp = new ConfigComponentPropertiesSet(item, propertyName).Find(propertyName);
                    useOldInterface = true;
                }
                else
                {
                    return;
                }
            }
            ConfigItemsCollectionEditor citems = new ConfigItemsCollectionEditor();
            citems.ParentObject = item;
            citems.EditPropertyName = propertyName;
            citems.DialogMode = false;
            
            citems.SetConfigComponentProperty(compProp, GetAppManager().ConfigDeveloper);            

            // Extended properties are written back through UpdateExtendedPropertyValue. Regular
            // properties are set by reflection and the item is then saved.
            if (useOldInterface)
            {
                citems.Apply += ConfigSetEditor_ApplyExtended;
            }
            else
            {
                citems.Apply += ConfigSetEditor_Apply;
            }
            citems.Reject += Editor_Reject;            
            
            ShowControlInMain(citems, item.DisplayName, true, WeldaRel.Properties.Resources.component);

        }

        /// <summary>
        /// Removes a control from the main form. The editor Apply and Reject handlers use this to
        /// close their own tab.
        /// </summary>
        protected virtual void CloseControl(Control c)
        {
            MainForm.CloseControl(c);
        }

        /// <summary>
        /// Stores the edited string in the extended property and closes the editor. No save step
        /// decides whether it stays open.
        /// </summary>
        private void ConfigSetEditor_ApplyExtended(object sender, EventArgs e)
        {
            ConfigItemsCollectionEditor cs = (ConfigItemsCollectionEditor)sender;
            cs.ParentObject.UpdateExtendedPropertyValue(cs.EditPropertyName, cs.SelectedString);            
            Control c = (Control)sender;
            CloseControl(c);
        }


        /// <summary>
        /// Discards the edit by closing the editor tab.
        /// </summary>
        private void Editor_Reject(object sender, EventArgs e)
        {
            Control c = (Control)sender;
            CloseControl(c);        
        }

        /// <summary>
        /// Writes the edited string to the named property by reflection, so that property must
        /// exist on the item and accept a string.
        /// </summary>
        private void ConfigSetEditor_Apply(object sender, EventArgs e)
        {
            ConfigItemsCollectionEditor cs = (ConfigItemsCollectionEditor)sender;
            cs.ParentObject.GetType().GetProperty(cs.EditPropertyName).SetValue(cs.ParentObject, cs.SelectedString);
            // The editor stays open when Save returns false, keeping the unsaved text on screen.
            if (cs.ParentObject.Save())
            {
                Control c = (Control)sender;
                CloseControl(c);
            }
        }

        /// <summary>
        /// Procedure commands get an editor without Apply/Reject handling. Any other syntax gets
        /// the SQL text editor, which writes changes back to the command.
        /// </summary>
        public void ShowCommandEditor( ConfigCommand cmdInfo)
        {
            if (cmdInfo.Syntax == CommandSyntaxType.Procedure)
            {
                ShowProcedureEditor(cmdInfo);
            }
            else
            {
                ShowSQLTextEditor(cmdInfo);
            }
        }

        /// <summary>
        /// The editor is bound to the command but no handlers are attached, so its Apply and Reject
        /// events do nothing here.
        /// </summary>
        private void ShowProcedureEditor(ConfigCommand cmd)
        {
            CodeEditorSQL se = new CodeEditorSQL();
            se.ApplicationManager = GetAppManager();
            se.SetCommand(cmd);
            ShowControlMain(se, se.Caption, WeldaRel.Properties.Resources.edi_pen_16, true);
        }

        /// <summary>
        /// Apply writes the edited text to the command and saves it. Reject puts the command's
        /// stored text back into the editor.
        /// </summary>
        private void ShowSQLTextEditor(ConfigCommand cmd)
        {
            CodeEditorSQL se = new CodeEditorSQL();
            se.ApplicationManager = GetAppManager();
            se.SetCommand(cmd);
            se.Apply += SqlTextEditor_Apply;
            se.Reject += SqlTextEditor_Reject;
            ShowControlMain(se,se.Caption,global::WeldaRel.Properties.Resources.edi_pen_16, true);
        }

        /// <summary>
        /// Only the editor text is reset. The command is not touched and the tab stays open.
        /// </summary>
        private void SqlTextEditor_Reject(object sender, EventArgs e)
        {
            ((CodeEditorSQL)sender).CommandText = ((CodeEditorSQL)sender).Command.CommandText;            
        }

        /// <summary>
        /// The command text is overwritten before Save. If Save fails, the command object already
        /// holds the new text and the tab stays open.
        /// </summary>
        private void SqlTextEditor_Apply(object sender, EventArgs e)
        {
            CodeEditorSQL se = sender as CodeEditorSQL;
            se.Command.CommandText = se.CommandText;
            // Closing only on success keeps the edited text available for another attempt.
            if (se.Command.Save())
            {
                CloseControl(se);
            }
        }        

        /// <summary>
        /// Opens a free-form SQL editor for a connector. Its view-result button opens the results
        /// in a new tab.
        /// </summary>
        public void ShowEditorSQL(IDataConnector connector, string sql)
        {
            CodeEditorSQL se = new CodeEditorSQL();
            se.ApplicationManager = GetAppManager();
            se.SetSQL(connector, sql);
            se.ViewResultButtonClick += SqlTextEditor_ViewResultButtonClick;            
            ShowControlMain(se, se.Caption, WeldaRel.Properties.Resources.edi_pen_16, true);
        }


        /// <summary>
        /// Runs the editor's current text through a new TableBrowserSQL tab captioned "SQL". Each
        /// click opens another tab.
        /// </summary>
        private void SqlTextEditor_ViewResultButtonClick(object sender, EventArgs e)
        {
            CodeEditorSQL se = (CodeEditorSQL)sender;
            TableBrowserSQL wf = new TableBrowserSQL();            
            wf.SetSQL(se.Connector, se.CommandText);
            ShowControlMain(wf, "SQL", WeldaRel.Properties.Resources.table_view, true);
        }

        /// <summary>
        /// Editor for a stored procedure, opened by name on the connector.
        /// </summary>
        public void ShowEditorProcedure(IDataConnector connector, string procedureName)
        {
            CodeEditorSQL se = new CodeEditorSQL();
            se.ApplicationManager = GetAppManager();
            se.SetProcedure(connector, procedureName);
            ShowControlMain(se, se.Caption,WeldaRel.Properties.Resources.edi_pen_16, true);
        }

        /// <summary>
        /// Configuration script editor, given the developer configuration from the manager before
        /// its text is set.
        /// </summary>
        public void ShowScriptEditor(string script)
        {
            CodeEditorConfigScript se = new CodeEditorConfigScript();
            se.ApplicationManager = GetAppManager();
            se.ConfigDevelop = se.ApplicationManager.ConfigDeveloper;
            se.CommandText = script;
            ShowControlMain(se, "Update configuration script", WeldaRel.Properties.Resources.edi_pen_16, true);
        }

        /// <summary>
        /// Browses a database table, with the table's full name as the tab caption.
        /// </summary>
        public void ShowEditorTableDB(IDataConnector connector, NativeInfoTable infoTable)
        {
            TableBrowserSQL wf = new TableBrowserSQL();
            wf.SetTable(connector, infoTable);            
            ShowControlMain(wf, infoTable.FullName, WeldaRel.Properties.Resources.table_view, true);
        }
        #endregion

        /// <summary>
        /// Edits an item property that holds a set of configuration IDs, inside a 640x480 dialog.
        /// newPropertyValue stays empty unless the dialog ends with OK.
        /// </summary>
        public bool EditConfigIDCollection(ConfigItem item, string property, out string newPropertyValue)
        {
            newPropertyValue = string.Empty;

            ConfigIDSetEditor cs = new ConfigIDSetEditor();
            cs.AppManager = GetAppManager();
            cs.SetConfigItemProperty(item, property);
            cs.Dock = DockStyle.Fill;
            
            // The editor fills the dialog and the description line shows the edited property's
            // description.
            FormDialog fd = new FormDialog();
            fd.StartPosition = FormStartPosition.CenterScreen;
            fd.Width = 640;
            fd.Height = 480;
            fd.OwnedControl = cs;
            fd.Text = "Редактор коллекции в " + item.DisplayName;
            fd.Description = cs.GetEditedPropertyDescription();
            // The item itself is not changed here. The caller receives the collection string and
            // decides what to store.
            if (fd.ShowDialog() == DialogResult.OK)
            {
                newPropertyValue = cs.GetCollectionString();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same flow as EditConfigIDCollection, but for a dictionary-valued property and without a
        /// description line.
        /// </summary>
        public bool EditConfigDictionary(ConfigItem item, string property, out string newPropertyValue)
        {
            newPropertyValue = string.Empty;

            ConfigDictionaryEditor cs = new ConfigDictionaryEditor();
            cs.AppManager = GetAppManager();
            cs.SetConfigItemProperty(item, property);
            cs.Dock = DockStyle.Fill;

            FormDialog fd = new FormDialog();
            fd.StartPosition = FormStartPosition.CenterScreen;
            fd.Width = 640;
            fd.Height = 480;
            fd.OwnedControl = cs;
            fd.Text = "Редактор словаря в " + item.DisplayName;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                newPropertyValue = cs.GetCollectionString();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lets the user review and edit a message before sending. The account list comes from the
        /// service. On OK, a sender is built from the form's edited account, subject, body,
        /// recipients and attachments; on any other result, null is returned. The form is disposed
        /// by the using block either way.
        /// </summary>
        public SimpleMailSender CreateSimpleMailSender(MailService service, string[] adresses, string subject, string body, string[] attachments)
        {
            using (SimpleMailSenderEditForm f = new SimpleMailSenderEditForm())
            {
                // Offered accounts are limited to those the service reports as able to send.
                f.SetMailAccounts(service.GetAvailableSendMailAccount());
                f.SetRecipients(adresses);
                f.Subject = subject;
                f.Body = body;
                f.SetAttachments(attachments);
                // Values are read from the form after the dialog and before disposal, so edits
                // made in the dialog replace the arguments.
                if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SimpleMailSender sms = new SimpleMailSender();
                    sms.Service = service;
                    sms.Account = f.Account;
                    sms.MessageTitle = f.Subject;
                    sms.MessageBody = f.Body;
                    sms.FillRecipients(f.GetRecipients());
                    sms.Attachments.AddRange(f.GetAttachments());
                    return sms;
                }                
            }
            return null;            
        }

        /// <summary>
        /// Same as the overload above, but recipients come as address items instead of strings.
        /// </summary>
        public SimpleMailSender CreateSimpleMailSender(MailService service, MailAdressItem[] adresses, string subject, string body, string[] attachments)
        {
            using (SimpleMailSenderEditForm f = new SimpleMailSenderEditForm())
            {
                f.SetMailAccounts(service.GetAvailableSendMailAccount());
                f.SetRecipients(adresses);
                f.Subject = subject;
                f.Body = body;
                f.SetAttachments(attachments);
                if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SimpleMailSender sms = new SimpleMailSender();
                    sms.Service = service;
                    sms.Account = f.Account;
                    sms.MessageTitle = f.Subject;
                    sms.MessageBody = f.Body;
                    sms.FillRecipients(f.GetRecipients());
                    sms.Attachments.AddRange(f.GetAttachments());
                    return sms;
                }                
            }
            return null;            
        }

        /// <summary>
        /// Simple value editors delegate to InputUtils. EditBool is the only one that receives no
        /// visual styler.
        /// </summary>
        public bool EditBool(bool value, string caption, string description, out bool result)
        {
            return InputUtils.EditBool(value, caption, description, out result);
        }
        /// <summary>
        /// Date and time editor, styled with the cached visual styler.
        /// </summary>
        public bool EditDateTime(DateTime value, string caption, string description, out DateTime result)
        {
            return InputUtils.EditDateTime(value, caption, description, out result, GetVisualStyler());
        }

        public bool EditDate(DateTime value, string caption, string description, out DateTime result)
        {
            return InputUtils.EditDate(value, caption, description, out result, GetVisualStyler());
        }

        /// <summary>
        /// Among the simple editors, this one is wrapped in FormsTopMostDisable and
        /// FormsTopMostRestore.
        /// </summary>
        public bool EditDecimal(decimal value, string caption, string description, out decimal result )
        {
            FormsTopMostDisable();
            bool res = InputUtils.EditDecimal(value, caption, description, out result, GetVisualStyler());
            FormsTopMostRestore();
            return res;
        }

        /// <summary>
        /// Integer editor. Topmost windows stay as they are.
        /// </summary>
        public bool EditInteger(int value, string caption, string description, out int result)
        {
            return InputUtils.EditInteger(value, caption, description, out result, GetVisualStyler());
        }

        /// <summary>
        /// Uses a local list instead of _topMostFormsList, so it does not interfere with a
        /// FormsTopMostDisable/Restore pair already in progress. Only forms that were topmost
        /// before the call are set back to topmost.
        /// </summary>
        public bool EditStringShort(string value, string caption, string description, out string result, string[] suggestValues = null)
        {
            List<Form> formsTopMost=new List<Form>();
            foreach (Form f in Application.OpenForms)
            {
                if(f.TopMost)
                {
                    formsTopMost.Add(f);
                    f.TopMost = false;
                }
            }
            // Suggested values, when given, are offered in the short-string editor.
            bool res = InputUtils.EditStringShort(value, caption, description, out result, GetVisualStyler(), suggestValues);
            foreach (Form f in formsTopMost)
            {
                f.TopMost = true;
            }
                return res;
        }
        
        

        /// <summary>
        /// Builds the styler once and caches it. Later calls only reapply the current main form
        /// font. Overrides replace the whole lookup.
        /// </summary>
        public virtual VisualStyler GetVisualStyler()
        {
            // The font is refreshed on every call, so a changed main form font reaches dialogs
            // opened later.
            if (_currentStyler != null)
            {
                _currentStyler.SetFont(GetMainFormFont());
                return _currentStyler;
            }
            // Defaults come from the main form's colours and font, so MainForm must be set before
            // the first call.
            VisualStyler vs = new VisualStyler();
            vs.ControlBackColor = this.MainForm.BackColor;
            vs.ControlForeColor = this.MainForm.ForeColor;
            vs.SetFont(GetMainFormFont());
            // Check if exist vstyler.xml
            string stylerFilePath = Path.Combine(GetAppManager().HomePath, STYLER_FILE_NAME);
            // The saved style file is optional. Without it, the defaults above remain.
            if (File.Exists(stylerFilePath))
            {
                vs.Load(stylerFilePath);
            }

            // Cached even when no file exists, so the file is checked only on the first call.
            _currentStyler = vs;
            return _currentStyler;
        }

        /// <summary>
        /// Shows the cached styler in a property grid in the right panel. Changes apply to the
        /// shared instance immediately and are written to disk when the grid is disposed.
        /// </summary>
        public void EditVisualStyle()
        {
            PropertyGrid pg = new PropertyGrid();
            pg.SelectedObject = GetVisualStyler();
            MainForm.ShowControlRight(pg, "Цвета", global::WeldaRel.Properties.Resources.brush1_16, true);
            // Saving is tied to disposal of the grid, which happens when its tab is closed, rather
            // than to each edit.
            pg.Disposed += Pg_Disposed;
        }

        /// <summary>
        /// Writes the styler to the home path. _currentStyler is non-null here because
        /// EditVisualStyle obtained it through GetVisualStyler before attaching this handler.
        /// </summary>
        private void Pg_Disposed(object sender, EventArgs e)
        {
            string stylerFilePath = Path.Combine(GetAppManager().HomePath, STYLER_FILE_NAME);
            _currentStyler.Save(stylerFilePath);
        }

        /// <summary>
        /// Keeps one browser per reference book in the bottom panel. An open one, recognised by its
        /// book's ConfigID, is activated. Otherwise a new one is created.
        /// </summary>
        public virtual void ShowBottomReferenceBrowser(int referenceID)
        {
            // Check if window already opened
            foreach (Control c in MainForm.GetControls(MainFormPanels.bottom))
            {
                // Any control implementing IReferenceControl qualifies, including custom
                // components built by CreateReferenceBookBrowser.
                if (ReflectionUtils.InterfaceImplemented(c.GetType(), typeof(IReferenceControl)))
                {
                    if (((IReferenceControl)c).ReferenceBook.ConfigID == referenceID)
                    {
                        MainForm.ActivateControlBottom(c);
                        return;
                    }
                }
            }
            // Creation uses a separately obtained book instance (alone set to true).
            CreateBottomReferenceBrowser(referenceID);
            return;
        }

        /// <summary>
        /// Same search for the centre panel. When a browser for the book is already there, it is
        /// handed to MainForm for activation and no second one is created. Otherwise a new one is
        /// opened as a main tab.
        /// </summary>
        public virtual void ShowMainPageReferenceBrowser(int referenceID)
        {
            // Check if window already opened
            foreach (Control c in MainForm.GetControls(MainFormPanels.center))
            {
                if (ReflectionUtils.InterfaceImplemented(c.GetType(), typeof(IReferenceControl)))
                {
                    if (((IReferenceControl)c).ReferenceBook.ConfigID == referenceID)
                    {
                        MainForm.ActivateControlBottom(c);
                        return;
                    }
                }
            }
            // Like the bottom variant, the new browser uses a separately obtained book.
            CreateMainPageReferenceBrowser(referenceID);
            return;
        }

        /// <summary>
        /// Returns a control for browsing a reference book, or null when the book is not available.
        /// A configured component is preferred. Otherwise the shared book, or with alone a separate
        /// instance, is wrapped in a selector whose Cancel button is hidden and whose OK button is
        /// relabelled for selecting.
        /// </summary>
        public Control CreateReferenceBookBrowser(int referenceID, bool alone = false)
        {
            ConfigReferenceBook configRef = GetAppManager().ConfigManager.ReferenceBooks.Find(referenceID);
            // A positive ComponentID names a custom browser component. It is used only if the
            // created object is a Control; otherwise the standard selector is built.
            if (configRef.ComponentID > 0)
            {
                IVisualGingerReferenceBookComponent comp = AppManager.CreateComponent(configRef.ComponentID) as IVisualGingerReferenceBookComponent;
                if ((comp != null) && (comp.GetType().IsTypeOrSubClass(typeof(Control), null)))
                {
                    return comp as Control;
                }
            }
            IReferenceBook book = null;
            // alone requests a separate book instance rather than the one shared through
            // GetReferenceBook.
            if (alone)
            {
                book = GetAppManager().GetReferenceBookAlone(referenceID);
            }
            else
            {
                book = GetAppManager().GetReferenceBook(referenceID);
            }
            // A book that cannot be obtained gives null, and the Create...ReferenceBrowser callers
            // then show nothing.
            if (book == null)
            {
                // Err no ref
                return null;
            }
            else
            {
                Control c = null;
                // Parent/child books get the two-level selector, flat books the list selector.
                if (book.IsChild)
                {
                    c = new ParentChildReferenceItemSelectControl()
                    {
                        ReferenceBook = (IReferenceBookChild)book,
                        ButtonCancel = { Visible = false },
                        ButtonOk = { Text = WeldaRel.Properties.Resources.strSelect }
                    };
                }
                else
                {
                    ReferenceItemSelectControl wf = new ReferenceItemSelectControl();
                    wf.ReferenceBook = book;
                    wf.ButtonCancel.Visible = false;
                    wf.ButtonOk.Text = WeldaRel.Properties.Resources.strSelect;                    
                    
                    // With Cancel hidden, the OK button takes Cancel's horizontal position.
                    wf.ButtonOk.Left = wf.ButtonCancel.Left;
                    c = wf;
                }
                return c;
            }
        }

        /// <summary>
        /// Shows a separately obtained browser in the bottom panel, captioned with the book's
        /// display name. Nothing is shown when no browser can be built.
        /// </summary>
        private void CreateBottomReferenceBrowser(int referenceID)
        {
            Control c = CreateReferenceBookBrowser(referenceID,true);
            if (c == null)
            {
                return;
            }
            // The caption is looked up again from configuration by ID.
            MainForm.ShowControlBottom(c, AppManager.ConfigManager.ReferenceBooks.Find(referenceID).DisplayName, null, true);
        }

        /// <summary>
        /// Same as the bottom variant, but placed in the main panel through the overridable
        /// ShowControlMain.
        /// </summary>
        private void CreateMainPageReferenceBrowser(int referenceID)
        {
            Control c = CreateReferenceBookBrowser(referenceID,true);
            if (c == null)
            {
                return;
            }
            ShowControlMain(c, AppManager.ConfigManager.ReferenceBooks.Find(referenceID).DisplayName, null, true);
        }

        /// <summary>
        /// Offers the item to each main-panel tab that implements IReferenceItemAcceptor, in panel
        /// order. It stops at the first one that accepts and returns false when none does.
        /// </summary>
        public bool MainElementAcceptReferenceItem(IReferenceItem item)
        {
            foreach (object o in GetElementsOnLocation( VisualElementLocation.Main))
            {
                if (ReflectionUtils.InterfaceImplemented(o.GetType(), typeof(IReferenceItemAcceptor)))
                {
                    if (((IReferenceItemAcceptor)o).SetReferenceItem(item))
                    {
                        return true;
                    }
                }                
            }
            return false;
        }

        /// <summary>
        /// Save-file dialog. fileName is empty unless the user confirms, and the default extension
        /// and file name are applied only when they are not null.
        /// </summary>
        public bool SelectFileNameToSave(string filter, out string fileName, string defaultExtension=null, string defaultFileName=null)
        {
            fileName = string.Empty;
            using (SaveFileDialog sf = new SaveFileDialog())
            {
                sf.Filter = filter;
                // An empty extension string is still assigned, because only null is skipped.
                if (defaultExtension != null)
                {
                    sf.DefaultExt = defaultExtension;
                }
                if (defaultFileName != null)
                {
                    sf.FileName = defaultFileName;
                }
                if (sf.ShowDialog() == DialogResult.OK)
                {
                    fileName = sf.FileName;
                    return true;
                }
            }
            return false;
            
        }

        /// <summary>
        /// Folder picker. result is empty unless the user confirms.
        /// </summary>
        public bool SelectFolder(out string result, string initialPath=null)
        {
            result = string.Empty;
            using (FolderBrowserDialog sf = new FolderBrowserDialog())
            {                                
                if (!string.IsNullOrWhiteSpace(initialPath))
                {
                    // A preset path is used only if that folder currently exists; otherwise the
                    // dialog starts at its default location.
                    if (Directory.Exists(initialPath))
                    {
                        sf.SelectedPath = initialPath;
                    }
                }
                sf.ShowNewFolderButton = true;
                if (sf.ShowDialog() == DialogResult.OK)
                {
                    result = sf.SelectedPath;
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Shows text in a main tab. A null caption becomes "Text", and an empty caption is used as
        /// it is.
        /// </summary>
        public void ViewContent(string content,string caption= null)
        {
            if (caption == null)
            {
                ShowText(content, "Text", VisualElementLocation.Main);
            }
            else
            {
                ShowText(content, caption, VisualElementLocation.Main);                
            }
        }

        /// <summary>
        /// Lets the user pick a database object from a tree. The result is null unless the dialog
        /// ends with OK and something is selected.
        /// </summary>
        public  NativeInfo SelectNativeInfoDB(IDataConnector connector)
        {
            using (FormTreeSQL wf = new FormTreeSQL())
            {
                wf.StartPosition = FormStartPosition.CenterParent;
                wf.DialogMode = true;
                wf.Fill(connector);
                if (wf.ShowDialog() == DialogResult.OK)
                {
                    if (wf.SelectedInfo != null)
                    {
                        return wf.SelectedInfo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the controls of the matching panel. Separate, Dialog and any other value give an
        /// empty array.
        /// </summary>
        public virtual object[] GetElementsOnLocation(VisualElementLocation location)
        {
            if (location == VisualElementLocation.Bottom)
            {
                return MainForm.GetControls(MainFormPanels.bottom);
            }
            else if (location == VisualElementLocation.Left)
            {
                return MainForm.GetControls(MainFormPanels.left);
            }
            else if (location == VisualElementLocation.Right)
            {
                return MainForm.GetControls(MainFormPanels.right);
            }
            else if (location == VisualElementLocation.Main)
            {
                return MainForm.GetControls(MainFormPanels.center);
            }
            // Returned when the location is not one of the four panels.
            return new object[0];
        }


        /// <summary>
        /// Sets the same cursor on every open form. Null is treated as the default cursor.
        /// </summary>
        private void CursorShow(Cursor curs)
        {
            foreach (Form f in Application.OpenForms)
            {
                if (curs == null)
                {
                    f.Cursor = Cursors.Default;
                }
                else
                {
                    f.Cursor = curs;
                }
            }
        }
        /// <summary>
        /// Wait cursor on every open form, undone by CursorDefault.
        /// </summary>
        public void CursorWait()
        {
            CursorShow(Cursors.WaitCursor);            
        }
        public void CursorDefault()
        {
            CursorShow(Cursors.Default);
        }

        /// <summary>
        /// Restart and Exit use the WinForms application lifecycle directly, with no save or
        /// confirmation step of their own.
        /// </summary>
        public void Restart()
        {
            System.Windows.Forms.Application.Restart();
        }

        public void Exit()
        {
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Shows text in a text editor control at the given location. Nothing happens when MainForm
        /// is not set.
        /// </summary>
        public void ShowText(string content, string caption, VisualElementLocation location = VisualElementLocation.Main)
        {
            // Checked first because every panel branch uses MainForm.
            if(MainForm==null)
            {
                return;
            }
            TextEditorCtrl tc = new TextEditorCtrl();
            tc.Content = content;
            if(location==VisualElementLocation.Main)
            {
                MainForm.ShowControlMain(tc, caption, global::WeldaRel.Properties.Resources.text_code, true);
                return;
            }
            else if (location==VisualElementLocation.Left)
            {
                MainForm.ShowControlLeft(tc, caption, global::WeldaRel.Properties.Resources.text_code, true);
                return;
            }
            else if (location==VisualElementLocation.Right)
            {
                MainForm.ShowControlRight(tc, caption, global::WeldaRel.Properties.Resources.text_code, true);
                return;
            }
            else if (location==VisualElementLocation.Bottom)
            {
                MainForm.ShowControlBottom(tc, caption, global::WeldaRel.Properties.Resources.text_code, true);
                return;
            }
            
            // Separate opens a non-modal 800x600 window without an icon. For Dialog the editor is
            // created but never shown.
            if (location == VisualElementLocation.Separate)
            {
                Form f = new Form();
                f.StartPosition = FormStartPosition.CenterScreen;
                f.Size = new Size(800, 600);
                tc.Dock = DockStyle.Fill;
                f.Controls.Add(tc);
                f.Text = caption;
                f.ShowIcon = false;
                f.Show();
            }

        }

        /// <summary>
        /// Lowers every topmost form before a modal dialog and remembers it for
        /// FormsTopMostRestore.
        /// </summary>
        public void FormsTopMostDisable()
        {
            // The list is cleared first, so a later Restore covers only the forms recorded by the
            // most recent Disable.
            _topMostFormsList.Clear();    
            foreach (Form f in Application.OpenForms)
            {
                if (f.TopMost)
                {
                    _topMostFormsList.Add(f);
                    f.TopMost = false;
                }
            }            
        }



        /// <summary>
        /// Makes the recorded forms topmost again, then empties the list, so calling Restore twice
        /// has no further effect.
        /// </summary>
        public void FormsTopMostRestore()
        {
            foreach(Form f in  _topMostFormsList)
            {
                f.TopMost = true;
            }
            // Clearing drops the references, so forms closed in the meantime are not kept alive by
            // the list.
            _topMostFormsList.Clear();
        }

        /// <summary>
        /// Returns an empty string rather than null when the clipboard holds no text.
        /// </summary>
        public string GetClipboardText()
        {
            if (Clipboard.ContainsText())
            {
                return Clipboard.GetText();                
            }
            return string.Empty;
        }

        /// <summary>
        /// Icon describing how a field behaves.
        /// </summary>
        public static Image GetFieldImageBehaviourIcon(DataField df, bool forGrid=true)
        {
            // In grids, action fields take precedence over in-edit fields, and all others get the
            // view icon. In form mode, only the Editable flag decides.
            if (forGrid)
            {
                if (df.IsAction)
                {
                    return WeldaRel.Properties.Resources.lightning_16;
                }
                else if (df.IsInEdit)
                {
                    return WeldaRel.Properties.Resources.edi_pen_16;
                }
                else
                {
                    return WeldaRel.Properties.Resources.magnifier_16;
                }
            }
            else
            {
                // Form/View mode
                if (df.Editable)
                {
                    return WeldaRel.Properties.Resources.edi_pen_16;
                }
                else
                {
                    return WeldaRel.Properties.Resources.magnifier_16;
                }
            }
        }

        /// <summary>
        /// Opens a component configuration in a separate helper window. A helper window already
        /// showing this component is shown and activated instead. Any configuration that is not a
        /// component throws NotSupportedException.
        /// </summary>
        public bool ShowHelperWindow(ConfigItem config)
        {
            // Only ConfigGingerComponent is handled. For every other configuration class the else
            // branch throws.
            if (config is ConfigGingerComponent)
            {
                foreach (Form f1 in Application.OpenForms)
                {
                    if (f1 is FormHelper)
                    {
                        if (((FormHelper)f1).GetComponentID() == config.ID)
                        {
                            if (!f1.Visible)
                            {
                                f1.Visible = true;
                            }
                            f1.Activate();
                            return true;
                        }
                    }
                }
                // The component is created only when no helper window already shows it. If
                // creation fails, the method returns false.
                IGingerComponent comp = AppManager.CreateComponent(config.ID);
                if (comp == null)
                {
                    return false;
                }
                // A non-visual component cannot be hosted. It is reported as a configuration error
                // and disposed, which requires it to implement IDisposable or the cast throws.
                if (!ReflectionUtils.InterfaceImplemented(comp.GetType(), typeof(IVisualGingerElement)))
                {
                    GetAppManager().SendConfigurationError(comp.GetDisplayName() + " не является визуальным компонентом");
                    ((IDisposable)comp).Dispose();
                    return false;
                }

                // Components that can suggest values get their suggestions routed to the active
                // main tab through VisualComponentManagerWinForms_OnHelperSuggest.
                if (ReflectionUtils.InterfaceImplemented(comp.GetType(), typeof(IHelperSuggestable)))
                {
                    ((IHelperSuggestable)comp).OnSuggest += VisualComponentManagerWinForms_OnHelperSuggest;
                }
                
                // Unlike the Separate branch in Show, this helper window gets no layout restore
                // and no closing handler.
                FormHelper f = new FormHelper();
                f.SetVisualElement((IVisualGingerElement)comp);
                
                f.Show();

                return true;
            }
            else
            {
                // Not ready yet
                throw new NotSupportedException();
            }         
        }

        /// <summary>
        /// For Separate, a FormHelper already holding an equal helper is activated; otherwise a new
        /// one is created and shown. For other locations the helper is passed to Show, so it must
        /// implement IVisualGingerElement or the cast throws.
        /// </summary>
        public bool ShowHelper(IHelper helper, VisualElementLocation location)
        {
            if (location == VisualElementLocation.Separate)
            {
                foreach (Form f1 in Application.OpenForms)
                {
                    if (f1 is FormHelper)
                    {
                        // Equality is decided by the helper's own Equals, called with the hosted
                        // helper as the argument.
                        if (helper.Equals(((FormHelper)f1).GetHelper()))
                        {
                            f1.Activate();
                            return true;
                        }
                    }
                }
                FormHelper f = new FormHelper();
                f.SetHelper(helper);
                f.Show();
                return true;
            }
            else
            {
                // Errors during placement are reported by Show, which returns false.
                return Show((IVisualGingerElement)helper, location);
            }
        }
        

        /// <summary>
        /// Closes the form that hosts the sender, unless that form is the main window, which must
        /// stay open.
        /// </summary>
        private void HelpContainer_OnCloseParent(object sender, EventArgs e)
        {
            Form f = ((Control)sender).FindForm();
            if ( f!= MainForm)
            {
                f.Close();
            }
        }



        /// <summary>
        /// Returns the grid browser in the active main tab. For a document tab it uses the
        /// document's active child. It returns null when there is no active tab or the control is
        /// not a grid browser.
        /// </summary>
        private GingerDataObjectsGridBroswer GetActiveDataObjectGridBrowser()
        {
            Control control = MainForm.GetActiveControl(VisualElementLocation.Main);
            if (control == null)
            {
                return null;
            }
          
            // A document tab is replaced by its active child, so the grid inside the document is
            // found.
            if (control is DocumentContainer)
            {
                control = ((DocumentContainer)control).GetActiveChildControl();
            }
            if (control.GetType().IsTypeOrSubClass(typeof (GingerDataObjectsGridBroswer),null))
            {
                return control as GingerDataObjectsGridBroswer;
            }
            return null;
        }

        /// <summary>
        /// Returns the active main-tab control, or a document's active child, only when it
        /// implements IHelperSuggestAcceptable and accepts the key. Otherwise it returns null.
        /// </summary>
        public IHelperSuggestAcceptable GetActiveHelperSuggestAcceptableObject(string key)
        {
            Control control = MainForm.GetActiveControl(VisualElementLocation.Main);
            if (control == null)
            {
                return null;
            }

            if (control is DocumentContainer)
            {
                control = ((DocumentContainer)control).GetActiveChildControl();
            }
            if ((control is IHelperSuggestAcceptable) && ((IHelperSuggestAcceptable)control).CanAcceptHelperSuggest(key))
            {
                return control as IHelperSuggestAcceptable;
            }
            return null;

        }

        /// <summary>
        /// Passes a helper's suggestion to the active main tab and reports the outcome through e.
        /// It fails in three cases: an empty context fails quietly, a context without the helper's
        /// key also raises a configuration error, and a missing target gives a warning. Otherwise
        /// the target's own result, response and level are copied into e.
        /// </summary>
        private void VisualComponentManagerWinForms_OnHelperSuggest(object sender, ResponsableGingerContextEventArgs e)
        {
            IHelperSuggestable obj = (IHelperSuggestable)sender;
            // Each failure branch sets Result, Response and ResponseLevel, so the helper never
            // reads values left from an earlier event.
            if (e.Context.IsEmpty)
            {
                e.Result = false;
                e.Response = string.Empty;
                e.ResponseLevel = MessageLevel.Information;
                return;
            }

            string key = obj.SuggestKey;
            
            // The key comes from the helper's configuration. A context without it is a
            // configuration problem rather than a user error.
            if (!e.Context.Contains(key))
            {
                e.Result = false;
                e.Response = string.Empty;
                e.ResponseLevel = MessageLevel.Information;
                AppManager.SendConfigurationError("Данные не содержат " + key + ", указанный в конфигурации");
                return;
            }
            
            // The active tab must accept this specific key, not just any suggestion.
            IHelperSuggestAcceptable targetObj = GetActiveHelperSuggestAcceptableObject(key);
            if (targetObj == null)
            {
                e.Result = false;                               
                e.Response = "Нет документа для получения";
                e.ResponseLevel = MessageLevel.Warning;
                return;
            }
                //setup response
            string response;
            MessageLevel responseLevel;

            // The value is taken with GetValueOrDBNull, so a null value reaches the target as
            // DBNull.
            e.Result = targetObj.AcceptSuggest(key, e.Context.GetValueOrDBNull( key), out response, out responseLevel);
            e.Response = response;
            e.ResponseLevel = responseLevel;
        }

        /// <summary>
        /// Finds a component hosted alone in a topmost window, such as one opened by
        /// ShowAllwaysTopComponent. It returns null when none has this ConfigID.
        /// </summary>
        public IVisualGingerComponent FindAllwaysTopComponent(int componentID)
        {
            foreach(Form f in Application.OpenForms)
            {
                if(f.TopMost)
                {
                    if(f.Controls.Count == 1 && ReflectionUtils.InterfaceImplemented(f.Controls[0].GetType(),typeof(IVisualGingerComponent)))
                    {
                        if(((IVisualGingerComponent)f.Controls[0]).ConfigID == componentID)
                        {
                            return (IVisualGingerComponent)f.Controls[0];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Hosts the component in a sizable topmost tool window named "Form_" plus its ConfigID.
        /// The window starts at 800x600, centred, before saved settings are applied. Components
        /// that are not Controls are ignored.
        /// </summary>
        public void ShowAllwaysTopComponent(IVisualGingerComponent component)
        {
            Control c = component as Control;
            if (c == null)
            {
                return;
            }

            // The name set on the next line keys the window's saved settings through AppUtils.
            Form f = new Form();
            f.Name = "Form_"+ component.ConfigID;
            f.Width = 800;
            f.Height = 600;
            f.Text = component.GetDisplayName();
            f.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            f.TopMost = true;

            c.Dock = DockStyle.Fill;
            f.Controls.Add(c);
            f.StartPosition = FormStartPosition.CenterScreen;
            // Saved settings are restored relative to the primary screen.
            AppUtils.FormSettingRestore(f, AppManager.Settings, Screen.PrimaryScreen);
            f.Show();

            // The closing handler saves the window's settings through AppUtils when it closes.
            f.FormClosing += F_FormClosing;
        }

        /// <summary>
        /// Saves the closing window's settings through AppUtils. Senders that are not forms are
        /// ignored.
        /// </summary>
        private void F_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form f = sender as Form;
            if(f!=null)
            {
                AppUtils.FormSettingSave(f, AppManager.Settings);
            }
        }

    }
}
