/*
 * Lets the user select, create or dismiss a compound item through a button editor. The editor's
 * events are routed to the application manager, found first through the entity manager, then
 * through the value controllers, then through the field's field set. AfterControllerSet attaches
 * the entity manager and sets which buttons are allowed. SetValue turns null, DBNull and raw keys
 * into CompaundItem instances.
 */
using GingerCore;
using GingerCore.Config;
using System;

namespace WeldaRel
{
    public class InputValueCtrlCompaundItem : InputValueCtrl
    {
        public ButtonEditorCompaundItem ButtonEditorInput { get; }

        IEntityManager _entityManager;

        /// <summary>
        /// A null manager is ignored and the current button flags stay as they were. Otherwise
        /// create follows the entity config, dismiss follows the field, and select is always
        /// enabled.
        /// </summary>
        void SetEntityManager(IEntityManager value)
        {
            if (value == null)
            {
                return;
            }

            _entityManager = value;
            ButtonEditorInput.AllowCreate = _entityManager.Config.AllowAdd;
            ButtonEditorInput.AllowDismiss = Controller.Field.AllowDismiss;
            ButtonEditorInput.AllowSelect = true;
        }

        /// <summary>
        /// Lookup order: the entity manager's app manager, then the value controllers, then the
        /// field's field set. It returns null when none is available.
        /// </summary>
        GingerAppManager FindAppManager()
        {
            if (_entityManager != null)
            {
                return _entityManager.AppManager;
            }
            if (Controller.ValueControllers != null)
            {
                return Controller.ValueControllers.AppManager;
            }
            if (Controller.Field.FieldSet != null)
            {
                return Controller.Field.FieldSet.AppManager;
            }
            return null;
        }

        /// <summary>
        /// Returns 0 when no entity manager is attached, which the create handler treats as "cannot
        /// create".
        /// </summary>
        int FindEntityID()
        {
            if (_entityManager != null)
            {
                return _entityManager.ConfigID;
            }

            return 0;
        }

        /// <summary>
        /// Chooses the selector by the field's select type and passes the current item's key as the
        /// initial selection. If no app manager is found, it returns without setting e.Result; a
        /// select type other than Entity or Configuration gives e.Result false.
        /// </summary>
        private void ButtonEditorInput_ItemSelect(object sender, CompaundItemEventArgs e)
        {
            CompaundSelectType type = Controller.Field.GetCompaundSelectorType();
            GingerAppManager man = FindAppManager();
            if (man == null)
            {
                return;
            }

            if (type == CompaundSelectType.Entity)
            {
                if (man.SelectEntity(Controller.Field.GetSelectorEntityID(), out CompaundItem selItem, e.Item.Key))
                {
                    e.Item = selItem;
                    e.Result = true;
                    return;
                }
                e.Result = false;
                return;
            }
            if (type == CompaundSelectType.Configuration)
            {
                if (man.SelectCompaundItem(Controller.Field.GetSelectorReferenceID(), out CompaundItem selItem, e.Item.Key))
                {
                    e.Item = selItem;
                    e.Result = true;
                    return;
                }
                e.Result = false;
                return;
            }
            e.Result = false;
        }

        public InputValueCtrlCompaundItem() : base()
        {
            ButtonEditorInput = new ButtonEditorCompaundItem();
            HeigthGrowByControl = false;
            PlaceInputControl(ButtonEditorInput);

            ButtonEditorInput.ItemCreate += ButtonEditorInput_ItemCreate;
            ButtonEditorInput.ItemSelect += ButtonEditorInput_ItemSelect;
            ButtonEditorInput.ItemDismiss += ButtonEditorInput_ItemDismiss;
            ButtonEditorInput.ItemChanged += ButtonEditorInput_ItemChanged;
        }

        protected override bool GetReadOnly()
        {
            return !ButtonEditorInput.AllowSelect;
        }

        /// <summary>
        /// Turning read-only on also clears create and dismiss. Turning it off restores only
        /// select, so create and dismiss stay off until SetEntityManager runs again.
        /// </summary>
        protected override void SetReadOnly(bool value)
        {
            ButtonEditorInput.AllowSelect = !value;
            if (value)
            {
                ButtonEditorInput.AllowCreate = false;
                ButtonEditorInput.AllowDismiss = false;
            }
        }

        private void ButtonEditorInput_ItemDismiss(object sender, CompaundItemEventArgs e)
        {
            Controller.DismissValue();
        }

        /// <summary>
        /// Returns without setting e.Result when there is no app manager or no entity ID. A new,
        /// empty GingerContext is passed to the create call.
        /// </summary>
        private void ButtonEditorInput_ItemCreate(object sender, CompaundItemEventArgs e)
        {
            GingerAppManager man = FindAppManager();
            if (man == null)
            {
                return;
            }
            int entityID = FindEntityID();
            if (entityID == 0)
            {
                return;
            }
            if (man.CreateCompaundItem(entityID, out CompaundItem res, new GingerContext()))
            {
                e.Item = res;
                e.Result = true;
                return;
            }
            e.Result = false;
        }

        internal override void AfterControllerSet()
        {
            // An exact type comparison, so subclasses of DataFieldEntity take the else branch and
            // are resolved through the selector entity ID.
            if (Controller.Field.GetType().Equals(typeof(DataFieldEntity)))
            {
                SetEntityManager(((DataFieldEntity)Controller.Field).EntityManager);
            }
            else
            {
                if (Controller.Field.GetSelectorEntityID() > 0)
                {
                    SetEntityManager(Controller.Field.FieldSet.AppManager.GetEntityManager(Controller.Field.GetSelectorEntityID()));
                }
                else
                {
                    ButtonEditorInput.AllowCreate = false;
                    ButtonEditorInput.AllowDismiss = false;
                }
            }


            AutoResizeCaption();
        }

        private void ButtonEditorInput_ItemChanged(object sender, EventArgs e)
        {
            ValueChanged();
        }

        internal override void SetValue(object value)
        {
            // The flag is raised for the whole replacement, including the base SetValue, and
            // cleared only at the end.
            _ignoreValueChanged = true;
            if (value == null)
            {
                ButtonEditorInput.Item = CompaundItem.EmptyItem();
            }
            else if (value.Equals(DBNull.Value))
            {
                ButtonEditorInput.Item = CompaundItem.EmptyItem();
            }
            else if (value is CompaundItem)
            {
                ButtonEditorInput.Item = (CompaundItem)value;
            }
            else
            {
                // A raw value such as a key becomes an item. With an entity manager it also
                // carries the formatter's display text and the entity name; without one, it holds
                // the raw value only.
                if (_entityManager == null)
                {
                    ButtonEditorInput.Item = new CompaundItem(value);
                }
                else
                {
                    ButtonEditorInput.Item = new CompaundItem(value, _entityManager.Formatter.GetDisplayValue(value), _entityManager.Config.EntityName);
                }
            }
            base.SetValue(value);
            _ignoreValueChanged = false;
        }

        internal override object GetValue()
        {
            // Falls back to the base value only when the editor holds no item; otherwise the
            // CompaundItem itself is returned, not its key.
            if (ButtonEditorInput.Item == null)
            {
                return base.GetValue();
            }
            return ButtonEditorInput.Item;
        }

    }
}
