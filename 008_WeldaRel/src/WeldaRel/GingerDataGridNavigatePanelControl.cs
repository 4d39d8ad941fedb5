/*
 * Shows where the current row of an attached DataGridView sits as a "row of total" label, and
 * enables the first, previous, next and last buttons to match that position. SetGrid moves the
 * CurrentCellChanged subscription from the old grid to the new one and refreshes the panel at
 * once. After that, each change of current cell runs the label update and then the button update.
 * With no grid or no rows, the label shows the no-records text and all four buttons are disabled.
 */
using System;

using System.Windows.Forms;

namespace WeldaRel
{
  public class GingerDataGridNavigatePanelControl : UserControl
  {
    private const string RECORDS_NO = "Нет записей";

    private const string RECORDS_POS = "{0} из {1}";

    private DataGridView _grid;

    private System.ComponentModel.IContainer components;

    private Button btnFirst;
    private ToolTip toolTip1;
    private Button btnPreviouse;
    private Label lblPosition;
    private Button btnNext;
    private Button btnLast;

    private void SetGrid( DataGridView grid )
    {
      // Unsubscribing first stops a replaced grid from still updating this panel.
      if( _grid != null )
      {
        _grid.CurrentCellChanged -= Grid_CurrentCellChanged;
      }

      _grid = grid;

      if( _grid != null )
      {
        _grid.CurrentCellChanged += Grid_CurrentCellChanged;
      }

      ResetLabelRecords();
      ResetButtons();
    }

    /// <summary>
    /// pos is a zero-based row index, and -1 means there is no current cell. For example, with 5
    /// rows, pos 4 reaches the last-row branch, which leaves only first and previous enabled.
    /// </summary>
    private void ResetButtonsByPosition( int pos )
    {
      if( pos == 0 )
      {
        btnFirst.Enabled = false;
        btnPreviouse.Enabled = false;
        btnNext.Enabled = true;
        btnLast.Enabled = true;
      }
      else
      if( pos < 0 )
      {
        btnFirst.Enabled = false;
        btnPreviouse.Enabled = false;
        btnNext.Enabled = false;
        btnLast.Enabled = false;
      }
      else
      if( pos >= _grid.RowCount - 1 )
      {
        btnFirst.Enabled = true;
        btnPreviouse.Enabled = true;
        btnNext.Enabled = false;
        btnLast.Enabled = false;
      }
      else
      {
        btnFirst.Enabled = true;
        btnPreviouse.Enabled = true;
        btnNext.Enabled = true;
        btnLast.Enabled = true;
      }
    }

    private void ResetButtons()
    {
      if( _grid == null )
      {
        btnFirst.Enabled = false;
        btnPreviouse.Enabled = false;
        btnNext.Enabled = false;
        btnLast.Enabled = false;
      }
      else
      if( _grid.RowCount == 0 )
      {
        btnFirst.Enabled = false;
        btnPreviouse.Enabled = false;
        btnNext.Enabled = false;
        btnLast.Enabled = false;
      }
      else
      {
        ResetButtonsByPosition( _grid.CurrentCellAddress.Y );
      }
    }

    private void ResetLabelRecords()
    {
      if( _grid == null )
      {
        lblPosition.Text = RECORDS_NO;
        btnFirst.Enabled = false;
        btnPreviouse.Enabled = false;
        btnNext.Enabled = false;
        btnLast.Enabled = false;
      }
      else
      if( _grid.RowCount == 0 )
      {
        lblPosition.Text = RECORDS_NO;
      }
      else
      {
        // The row index is shown counting from one, so current row 2 of 10 rows reads "3 из 10".
        lblPosition.Text = string.Format( RECORDS_POS, _grid.CurrentCellAddress.Y + 1, _grid.RowCount );
      }
    }

    private void Grid_CurrentCellChanged( object sender, EventArgs e )
    {
      // The label update runs first. For a null grid it also disables the buttons, and
      // ResetButtons then repeats that.
      ResetLabelRecords();
      ResetButtons();
    }

    public GingerDataGridNavigatePanelControl()
    {
      InitializeComponent();
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.btnFirst = new System.Windows.Forms.Button();
      this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
      this.btnPreviouse = new System.Windows.Forms.Button();
      this.lblPosition = new System.Windows.Forms.Label();
      this.btnNext = new System.Windows.Forms.Button();
      this.btnLast = new System.Windows.Forms.Button();
      this.SuspendLayout();
      //
      // btnFirst
      //
      this.btnFirst.Dock = System.Windows.Forms.DockStyle.Left;
      this.btnFirst.Image = global::WeldaRel.Properties.Resources.resultset_first_16;
      this.btnFirst.Location = new System.Drawing.Point( 0, 0 );
      this.btnFirst.Name = "btnFirst";
      this.btnFirst.Size = new System.Drawing.Size( 20, 20 );
      this.btnFirst.TabIndex = 0;
      this.toolTip1.SetToolTip( this.btnFirst, "В начало" );
      this.btnFirst.UseVisualStyleBackColor = true;
      //
      // btnPreviouse
      //
      this.btnPreviouse.Dock = System.Windows.Forms.DockStyle.Left;
      this.btnPreviouse.Image = global::WeldaRel.Properties.Resources.resultset_previous_16;
      this.btnPreviouse.Location = new System.Drawing.Point( 20, 0 );
      this.btnPreviouse.Name = "btnPreviouse";
      this.btnPreviouse.Size = new System.Drawing.Size( 20, 20 );
      this.btnPreviouse.TabIndex = 1;
      this.toolTip1.SetToolTip( this.btnPreviouse, "Предыдущие" );
      this.btnPreviouse.UseVisualStyleBackColor = true;
      //
      // lblPosition
      //
      this.lblPosition.Dock = System.Windows.Forms.DockStyle.Left;
      this.lblPosition.Location = new System.Drawing.Point( 40, 0 );
      this.lblPosition.Name = "lblPosition";
      this.lblPosition.Size = new System.Drawing.Size( 114, 20 );
      this.lblPosition.TabIndex = 2;
      this.lblPosition.Text = "Нет записей";
      this.lblPosition.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      //
      // btnNext
      //
      this.btnNext.Dock = System.Windows.Forms.DockStyle.Left;
      this.btnNext.Image = global::WeldaRel.Properties.Resources.resultset_next_16;
      this.btnNext.Location = new System.Drawing.Point( 154, 0 );
      this.btnNext.Name = "btnNext";
      this.btnNext.Size = new System.Drawing.Size( 20, 20 );
      this.btnNext.TabIndex = 3;
      this.toolTip1.SetToolTip( this.btnNext, "Следующие" );
      this.btnNext.UseVisualStyleBackColor = true;
      //
      // btnLast
      //
      this.btnLast.Dock = System.Windows.Forms.DockStyle.Left;
      this.btnLast.Image = global::WeldaRel.Properties.Resources.resultset_last_16;
      this.btnLast.Location = new System.Drawing.Point( 174, 0 );
      this.btnLast.Name = "btnLast";
      this.btnLast.Size = new System.Drawing.Size( 20, 20 );
      this.btnLast.TabIndex = 4;
      this.toolTip1.SetToolTip( this.btnLast, "В конец" );
      this.btnLast.UseVisualStyleBackColor = true;
      //
      // GingerDataGridNavigatePanelControl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.btnLast );
      this.Controls.Add( this.btnNext );
      this.Controls.Add( this.lblPosition );
      this.Controls.Add( this.btnPreviouse );
      this.Controls.Add( this.btnFirst );
      this.Name = "GingerDataGridNavigatePanelControl";
      this.Size = new System.Drawing.Size( 321, 20 );
      this.ResumeLayout( false );
    }
  }
}
