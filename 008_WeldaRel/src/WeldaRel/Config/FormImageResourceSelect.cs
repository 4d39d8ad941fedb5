/*
 * Lets the user pick a bitmap embedded in a loaded assembly. On construction it scans the
 * .resources streams of every loaded assembly that is neither in the GAC nor dynamic, and lists
 * each Bitmap entry as a ConfigImageResource. Choosing an item previews the bitmap with its size
 * and owning assembly. After the OK or Cancel button closes the dialog, the ConfigImageResource
 * property gives the caller the selection, or null if nothing is selected.
 */
using GingerCore.Config;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace WeldaRel.Config
{
    public partial class FormImageResourceSelect : Form
    {
        public FormImageResourceSelect()
        {
            InitializeComponent();

            InitializeResourceManager();
        }

        private ConfigImageResource GetConfig()
        {
            if (listBox1.SelectedItem == null) return null;
            // The as-cast also gives null for an item of another type.
            return listBox1.SelectedItem as ConfigImageResource;
        }

        public ConfigImageResource ConfigImageResource
        {
            get
            {
                return GetConfig();
            }
        }

        private static int compareConfigImage(ConfigImageResource c1, ConfigImageResource c2)
        {
            // Used by List.Sort; the list is sorted per resource stream, so keys are ordered
            // within each stream and streams stay in enumeration order.
            return c1.KeyName.CompareTo(c2.KeyName);
        }

        private void LoadAssemblyResources(Assembly asm)
        {
            foreach (string resName in asm.GetManifestResourceNames())
            {
                // ResourceReader accepts only .resources streams, so any other embedded file
                // is passed over.
                if (!resName.EndsWith(".resources", StringComparison.Ordinal))
                    continue;
                using (var rr = new ResourceReader(asm.GetManifestResourceStream(resName)))
                {
                    using (var rs = new ResourceSet(rr))
                    {
                        List<ConfigImageResource> list = new List<ConfigImageResource>();

                        var dcEnum= rs.GetEnumerator();
                        ConfigImageResource cfg;
                        while (dcEnum.MoveNext())
                        {
                            // This is an exact type match, so Icon and other Image types, as well
                            // as Bitmap subclasses, are skipped.
                            if (dcEnum.Value.GetType().Equals(typeof(Bitmap)))
                            {
                                cfg = new ConfigImageResource(); 
                                cfg.AssemblyName = asm.FullName;
                                cfg.ResourceName = resName;
                                cfg.KeyName = dcEnum.Key.ToString();
                                // Keys that contain a dot are left out of the list.
                                if(!cfg.KeyName.Contains('.'))
                                    list.Add(cfg);
                            }
                        }

                        list.Sort(compareConfigImage);
                        listBox1.Items.AddRange(list.ToArray());
                    }
                }
            }
        }

        private void InitializeResourceManager()
        {
            listBox1.DisplayMember = "KeyName";

            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly asm in loadedAssemblies)
            {
                // Dynamic assemblies are skipped because they do not support manifest resource
                // enumeration.
                if (!asm.GlobalAssemblyCache && !asm.IsDynamic)
                    try
                    {
                        LoadAssemblyResources(asm);
                    }
                    catch (Exception ex)
                    {
                        // A failure in one assembly shows a warning and scanning moves on; items
                        // already added from earlier streams of that assembly stay in the list.
                        MessageBox.Show(ex.Message, asm.FullName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
            }
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The preview is cleared first so that a deselection or a failed load never leaves the
            // previous image showing.
            pictureBox1.Image = null;
            if (listBox1.SelectedIndex< 0)
            {
                lblImageInfo.Text = string.Empty;
                lblAssemblyName.Text = string.Empty;

                return;
            }

            // If GetImage gives null, the size label is blanked but the assembly name is still
            // shown.
            pictureBox1.Image = VisualComponentManagerWinForms.GetImage(listBox1.SelectedItem as ConfigImageResource);
            if (pictureBox1.Image == null)
            {
                lblImageInfo.Text = string.Empty;
            }
            else
            {
                lblImageInfo.Text = pictureBox1.Image.Width.ToString() + " x " + pictureBox1.Image.Height.ToString();
            }

            lblAssemblyName.Text = ((ConfigImageResource)listBox1.SelectedItem).AssemblyName;
        }
    }
}
