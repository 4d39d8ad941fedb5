/*
 * Hosts a ConfigComponentPropertiesEditor for a data connector's connection properties and adds a
 * Test button that tries to connect with the edited values. SetConfig must be given a non-null
 * config before Test is clicked or SerializeConnectionString is read. It parses the config's
 * ConnectionProperties string into the property set the editor works on. SerializeConnectionString
 * reads the edited set back out as a string.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GingerCore.Config;
using WeldaRel.Config;

namespace WeldaRel
{
    public class FormDataConnectorTest : Form
    {
        private readonly GingerCore.GingerFactoryBase _factory = new GingerCore.GingerFactoryBase();

        private IContainer components;
        private ConfigComponentPropertiesEditor configComponentPropertiesEditor1;
        
        public FormDataConnectorTest()
        {
            InitializeComponent();

            InitTestButton();
        }

        private void InitTestButton()
        {
            var testButton = new Button();
            testButton.Text = "Test";
            configComponentPropertiesEditor1.pnlBottom.Controls.Add(testButton);
            // Centres the button vertically in the bottom panel; with a 40-pixel panel and the
            // default 23-pixel button height it sits at 20 - 11 = 9.
            testButton.Location = new System.Drawing.Point(5, configComponentPropertiesEditor1.pnlBottom.Height / 2 - testButton.Height / 2);

            testButton.Click += BtnTest_Click;
        }

        private void BtnTest_Click(object sender, EventArgs e)
        {
            var config = new ConfigDataConnector();

            // The edited properties are applied to this new ConfigDataConnector, not to _config,
            // and only that new object is handed to the factory for the test.
            _config.CopyTo(config);
            _propSet.Apply(config);

            if(_factory.CreateDataConnector(config).TestConnection(out var error))
            {                
                MessageBox.Show("Connection OK!", "Test connection", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The error text returned by TestConnection is appended after the fixed message.
                MessageBox.Show("Connection failed! " + error, "Test connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private ConfigDataConnector _config;
        private ConfigComponentPropertiesSet _propSet;

        public void SetConfig(ConfigDataConnector value)
        {
            _config = value;
            
            // A null config leaves the previous property set and the editor's contents in place.
            if (_config == null)
            {
                return;
            }
            _propSet = new ConfigComponentPropertiesSet() { SerializeString = _config.ConnectionProperties };

            configComponentPropertiesEditor1.PropertiesSet = _propSet;
        }

        public string SerializeConnectionString => _propSet.SerializeString;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            configComponentPropertiesEditor1 = new ConfigComponentPropertiesEditor();

            SuspendLayout();

            configComponentPropertiesEditor1.ConfigColumn = null;
            configComponentPropertiesEditor1.ConfigDeveloper = null;
            configComponentPropertiesEditor1.ConfigRow = null;
            configComponentPropertiesEditor1.DialogStyle = false;
            configComponentPropertiesEditor1.Dock = DockStyle.Fill;
            configComponentPropertiesEditor1.Location = new System.Drawing.Point(0, 0);
            configComponentPropertiesEditor1.Name = "configComponentPropertiesEditor1";
            configComponentPropertiesEditor1.PropertiesSet = null;
            configComponentPropertiesEditor1.Size = new System.Drawing.Size(609, 311);
            configComponentPropertiesEditor1.TabIndex = 1;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(609, 311);
            Controls.Add(configComponentPropertiesEditor1);
            Name = "FormDataConnectorTest";
            Text = "FormDataConnectorTest";

            ResumeLayout(false);
        }
    }
}
