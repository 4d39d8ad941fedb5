/*
 * Lists the global context of a GingerAppManager in a virtual-mode ListView with the columns ID,
 * Entity, Value and DisplayText. SetAppManager copies the entity IDs into _keyList and sizes the
 * virtual list from that copy. Each GlobalContextChanged event rebuilds the copy and repaints the
 * list. Rows are built on demand by RetrieveVirtualItem, which looks up the entity manager and the
 * current value for the ID at that row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
  public class GlobalContextMonitorList : ListView
  {
    private GingerAppManager _appManager;

    /// <summary>
    /// Maps a row index to an entity ID. VirtualListSize is kept equal to its count.
    /// </summary>
    private List<int> _keyList = new List<int>();

    public void SetAppManager( GingerAppManager appManager )
    {
      // Only the first non-null manager is taken. A call with null leaves the list unconfigured,
      // so a later call can still set it.
      if( _appManager != null )
      {
        return;
      }

      _appManager = appManager;

      if( _appManager == null )
        return;

      VirtualMode = true;
      View = View.Details;
      Columns.Add( "ID" );
      Columns.Add( "Entity" );
      Columns.Add( "Value" );
      Columns.Add( "DisplayText" );
      this.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler( GlobalContextMonitorList_RetrieveVirtualItem );

      _keyList.AddRange( _appManager.GlobalContextEntityID() );
      VirtualListSize = _keyList.Count;

      _appManager.GlobalContextChanged += _appManager_GlobalContextChanged;
      if( _keyList.Count > 0 ) AutoResizeColumns( ColumnHeaderAutoResizeStyle.ColumnContent ); // Mono throws on an empty virtual list
    }

    private void _appManager_GlobalContextChanged( object sender, EventArgs e )
    {
      _keyList.Clear();
      _keyList.AddRange( _appManager.GlobalContextEntityID() );
      VirtualListSize = _keyList.Count;
      AutoResizeColumns( ColumnHeaderAutoResizeStyle.ColumnContent );
      Invalidate();
    }

    private void GlobalContextMonitorList_RetrieveVirtualItem( object sender, RetrieveVirtualItemEventArgs e )
    {
      // An index outside the copied ID list leaves e.Item unset.
      if( ( e.ItemIndex < 0 ) || ( e.ItemIndex >= _keyList.Count ) )
      {
        return;
      }
      int entityID = _keyList[ e.ItemIndex ];
      e.Item = new ListViewItem( entityID.ToString() );
      IEntityManager entityMgr = _appManager.GetEntityManager( entityID );
      // Without an entity manager, Entity and DisplayText are empty.
      if( entityMgr == null )
      {
        e.Item.SubItems.Add( string.Empty );
      }
      else
      {
        e.Item.SubItems.Add( entityMgr.GetDisplayName() );
      }
      e.Item.SubItems.Add( ValueUtils.ValueToString( _appManager.GlobalContextValueGet( entityID ) ) );
      if( entityMgr != null )
      {
        e.Item.SubItems.Add( entityMgr.Formatter.GetDisplayValue( _appManager.GlobalContextValueGet( entityID ) ) );
      }
      else e.Item.SubItems.Add( string.Empty ); // Mono's list wants a cell for every column
    }

    protected override void Dispose( bool disposing )
    {
      // Detaching from the manager's event stops the manager from keeping this control alive and
      // from calling into a disposed list.
      if( _appManager != null )
      {
        _appManager.GlobalContextChanged -= _appManager_GlobalContextChanged;
        _appManager = null;
      }
      base.Dispose( disposing );
    }
  }
}
