/*
 * Keeps a filter over a list's data fields in one of two exclusive modes and renders it as a
 * DataView RowFilter expression. In token mode the builder holds complete TokenBase conditions
 * attached to it, and their Changed events are forwarded as FilterChanged. In quick mode it holds
 * trimmed words and the fields they are searched in. Entering either mode discards the other.
 * Adding tokens, setting quick words or loading a filter goes through OnFilterEdited, which
 * switches the owner's filtering on and raises FilterChanged. The state round-trips through an XML
 * string, which is also how profiles saved in the settings are applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace GingerCore.Data
{
    /// <summary>
    /// Builds a DataView.RowFilter over data fields, either from tokens or from quick-filter
    /// words. Tokens of one field are joined by AND, or by OR for a field set with SetFieldJoin;
    /// the fields are joined by AND, or by OR when JoinFieldResults is set. Each quick word must
    /// occur in one of the quick fields.
    /// </summary>
    public class DataFieldsFilterBuilder : IGingerFilterEngine
    {
        /// <summary>
        /// A setting whose name starts with this prefix holds a saved filter, and the rest of the
        /// name is the profile name. For example, "Filter_Open" is listed as profile "Open".
        /// </summary>
        public const string FILTER_SETTING_PREFIX = "Filter_";

        /// <summary>
        /// Null until SetDataFields is called. Every lookup treats null as a builder with no
        /// fields.
        /// </summary>
        private DataFieldSet _fields;
        /// <summary>
        /// Holds at most one token per Id: AddToken replaces a token with the same Id, and loading
        /// skips duplicate Ids. Empty while in quick mode.
        /// </summary>
        private readonly List<TokenBase> _tokens = new List<TokenBase>();
        /// <summary>
        /// Names of the fields whose tokens are joined by OR, matched case-insensitively. Kept in
        /// both modes and written out by GetSerializeString in both.
        /// </summary>
        private readonly HashSet<string> _orJoinedFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private bool _quick;
        /// <summary>
        /// Never null: ClearQuick resets it and the word array to empty arrays.
        /// </summary>
        private DataField[] _quickFields = new DataField[0];
        private string[] _quickWords = new string[0];

        /// <summary>
        /// The owner is the list the filter belongs to, or null; a changed filter switches the
        /// owner's filtering on.
        /// </summary>
        public DataFieldsFilterBuilder(IFilterable owner)
        {
            Owner = owner;
        }

        public IFilterable Owner { get; }

        public DataFieldSet DataFields
        {
            get { return _fields; }
        }

        public bool JoinFieldResults { get; set; }

        public event EventHandler FilterChanged;

        /// <summary>
        /// Replaces the fields and drops the current filter without raising FilterChanged.
        /// </summary>
        public void SetDataFields(DataFieldSet fields)
        {
            // The silent clear also drops the OR joins and JoinFieldResults, so nothing set for
            // the old fields carries over.
            Clear(true);
            _fields = fields;
        }

        public void SetDataFields(IDataTableController controller)
        {
            // A null controller gives null fields, leaving no available fields.
            SetDataFields(controller?.DataFields);
        }

        /// <summary>
        /// Fields backed by a column of the rows: quick-filtering ones, and visible ones a filter
        /// token exists for.
        /// </summary>
        public DataField[] GetAvailableFields()
        {
            List<DataField> result = new List<DataField>();
            if (_fields == null)
            {
                return result.ToArray();
            }
            foreach (DataField df in _fields)
            {
                if (df == null || df.IsVirtual || df.IsCalculating)
                {
                    continue;
                }
                // A visible field is offered only when TokenBase.Create returns a token for it.
                // This builds a throwaway token for each such field on every call.
                if (df.IsQuickFiltering || (df.Visible && TokenBase.Create(df) != null))
                {
                    result.Add(df);
                }
            }
            return result.ToArray();
        }

        public TokenBase CreateToken(DataField df)
        {
            return TokenBase.Create(df);
        }

        /// <summary>
        /// Adds the token, or replaces the token with the same Id (the original of a clone). An
        /// incomplete token is not added. Leaves quick-filter mode.
        /// </summary>
        public void AddToken(TokenBase token)
        {
            // An incomplete token is ignored without raising FilterChanged.
            if (token == null || !token.IsComplete)
            {
                return;
            }
            // Leaving quick mode first keeps the two modes from mixing.
            ClearQuick();
            // Matching is by Id, not by reference. An edited clone replaces its original, and the
            // original is detached so its Changed events no longer reach this builder.
            int index = _tokens.FindIndex(t => t.Id == token.Id);
            if (index >= 0)
            {
                Detach(_tokens[index]);
                _tokens[index] = token;
            }
            else
            {
                _tokens.Add(token);
            }
            token.Builder = this;
            // Because the old entry was detached just before, re-adding the same instance leaves
            // it subscribed once, not twice.
            token.Changed += Token_Changed;
            OnFilterEdited();
        }

        public void RemoveToken(TokenBase token)
        {
            if (token == null)
            {
                return;
            }
            // An unknown Id changes nothing and raises no event.
            int index = _tokens.FindIndex(t => t.Id == token.Id);
            if (index < 0)
            {
                return;
            }
            Detach(_tokens[index]);
            _tokens.RemoveAt(index);
            // Raises FilterChanged directly rather than through OnFilterEdited, so the owner's
            // Filtered flag is left as it is.
            RaiseFilterChangedEvent();
        }

        public TokenBase[] GetAllTokens()
        {
            return _tokens.ToArray();
        }

        public DataField[] GetFilteredFields()
        {
            if (_quick)
            {
                // Quick mode without words filters no field. The copy keeps callers from altering
                // _quickFields.
                return _quickWords.Length == 0 ? new DataField[0] : (DataField[])_quickFields.Clone();
            }
            List<DataField> result = new List<DataField>();
            foreach (TokenBase t in _tokens)
            {
                // Each field is listed once, in the order of its first complete token.
                if (t.IsComplete && !result.Contains(t.Field))
                {
                    result.Add(t.Field);
                }
            }
            return result.ToArray();
        }

        public bool IsFieldJoin(DataField df)
        {
            return df != null && _orJoinedFields.Contains(df.FieldName);
        }

        /// <summary>
        /// True joins the field's tokens by OR. FilterChanged is left to the caller.
        /// </summary>
        public void SetFieldJoin(DataField df, bool isOr)
        {
            if (df == null)
            {
                return;
            }
            if (isOr)
            {
                _orJoinedFields.Add(df.FieldName);
            }
            else
            {
                _orJoinedFields.Remove(df.FieldName);
            }
        }

        public bool FilterExists
        {
            get
            {
                if (_quick)
                {
                    // Both words and fields are needed. If no field is quick-filtering, quick mode
                    // is on but no filter exists, and GetQuickFilterString returns an empty
                    // string.
                    return _quickWords.Length > 0 && _quickFields.Length > 0;
                }
                return _tokens.Any(t => t.IsComplete);
            }
        }

        public bool FilterIsQuick
        {
            get { return _quick; }
        }

        public string FilterQuickString
        {
            // The words are already trimmed, so {" a", "b "} given to QuickFilter reads back as "a
            // b".
            get { return _quick ? string.Join(" ", _quickWords) : string.Empty; }
        }

        /// <summary>
        /// Each word must occur in one of the quick-filtering fields.
        /// </summary>
        public void QuickFilter(string[] words)
        {
            // Only available fields marked quick-filtering are searched.
            SetQuick(GetAvailableFields().Where(df => df.IsQuickFiltering).ToArray(), words);
        }

        /// <summary>
        /// Each word must occur in the field.
        /// </summary>
        public void QuickFilter(DataField field, string[] words)
        {
            if (field == null)
            {
                // A null field means searching all quick-filtering fields.
                QuickFilter(words);
                return;
            }
            SetQuick(new[] { field }, words);
        }

        private void SetQuick(DataField[] fields, string[] words)
        {
            // Drops blank words and trims the rest: {" abc ", "", "  "} becomes {"abc"}.
            string[] cleanWords = (words ?? new string[0])
                .Where(w => !string.IsNullOrWhiteSpace(w))
                .Select(w => w.Trim())
                .ToArray();
            if (cleanWords.Length == 0)
            {
                // No usable words clears the whole filter, tokens and OR joins included, and
                // raises FilterChanged.
                Clear(false);
                return;
            }
            // Tokens are detached before they are dropped, so they stop raising FilterChanged
            // through this builder.
            DetachAll();
            _tokens.Clear();
            _quick = true;
            _quickFields = fields;
            _quickWords = cleanWords;
            OnFilterEdited();
        }

        public void Clear(bool silent)
        {
            // Detaching first stops dropped tokens from firing FilterChanged later.
            DetachAll();
            _tokens.Clear();
            _orJoinedFields.Clear();
            JoinFieldResults = false;
            ClearQuick();
            // A silent clear is used by SetDataFields and SetSerializeString, which decide on the
            // event themselves.
            if (!silent)
            {
                RaiseFilterChangedEvent();
            }
        }

        public void RaiseFilterChangedEvent()
        {
            FilterChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The RowFilter expression; empty when there is no filter.
        /// </summary>
        public string GetFilterString()
        {
            if (_quick)
            {
                return GetQuickFilterString();
            }
            List<string> fieldParts = new List<string>();
            foreach (DataField df in GetFilteredFields())
            {
                string[] parts = _tokens
                    .Where(t => t.IsComplete && t.Field.Equals(df))
                    .Select(t => "(" + t.GetFilterString() + ")")
                    .ToArray();
                // A single token is not wrapped again. Field A with tokens t1 and t2 (no OR join)
                // and field B with token t3 give "((t1) AND (t2)) AND (t3)".
                if (parts.Length == 1)
                {
                    fieldParts.Add(parts[0]);
                }
                else
                {
                    fieldParts.Add("(" + string.Join(IsFieldJoin(df) ? " OR " : " AND ", parts) + ")");
                }
            }
            // With no complete tokens the list is empty and the result is an empty string.
            return string.Join(JoinFieldResults ? " OR " : " AND ", fieldParts);
        }

        private string GetQuickFilterString()
        {
            if (!FilterExists)
            {
                return string.Empty;
            }
            List<string> wordParts = new List<string>();
            foreach (string word in _quickWords)
            {
                // For words w1 and w2 over fields X and Y this gives "(X LIKE w1 OR Y LIKE w1) AND
                // (X LIKE w2 OR Y LIKE w2)", with each column and pattern written by
                // RowFilterUtils.
                StringBuilder sb = new StringBuilder("(");
                for (int i = 0; i < _quickFields.Length; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(" OR ");
                    }
                    sb.Append(RowFilterUtils.ColumnAsText(GetTextColumnName(_quickFields[i])));
                    sb.Append(" LIKE ");
                    sb.Append(RowFilterUtils.Like(word, true, true));
                }
                sb.Append(")");
                wordParts.Add(sb.ToString());
            }
            return string.Join(" AND ", wordParts);
        }

        /// <summary>
        /// A compound field is searched in the column holding its display text.
        /// </summary>
        private static string GetTextColumnName(DataField df)
        {
            DataFieldCompaund compaund = df as DataFieldCompaund;
            if (compaund != null && !string.IsNullOrEmpty(compaund.DisplayFieldName))
            {
                return compaund.DisplayFieldName;
            }
            return df.FieldName;
        }

        public string GetSerializeString()
        {
            // Both attributes are always written. Quick fields and words appear only in quick
            // mode, and tokens only in token mode, because quick mode keeps _tokens empty.
            XElement root = new XElement("Filter",
                new XAttribute("JoinFieldResults", JoinFieldResults),
                new XAttribute("Quick", _quick));
            if (_quick)
            {
                foreach (DataField df in _quickFields)
                {
                    root.Add(new XElement("QuickField", new XAttribute("Name", df.FieldName)));
                }
                foreach (string word in _quickWords)
                {
                    root.Add(new XElement("QuickWord", word));
                }
            }
            foreach (string fieldName in _orJoinedFields)
            {
                root.Add(new XElement("FieldJoin", new XAttribute("Name", fieldName)));
            }
            foreach (TokenBase t in _tokens)
            {
                root.Add(t.Serialize());
            }
            // Written as a single line.
            return root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Loads a filter written by GetSerializeString and raises FilterChanged. Conditions on
        /// fields this builder doesn't have are dropped; text that is not a saved filter gives an
        /// empty filter.
        /// </summary>
        public void SetSerializeString(string value)
        {
            // The old filter is dropped before parsing, so invalid text still leaves an empty
            // filter.
            Clear(true);
            XElement root = null;
            if (!string.IsNullOrWhiteSpace(value))
            {
                try
                {
                    root = XElement.Parse(value);
                }
                catch (XmlException)
                {
                    // Malformed XML is treated like empty text.
                    root = null;
                }
            }
            if (root == null || root.Name != "Filter")
            {
                // An empty result is still announced.
                RaiseFilterChangedEvent();
                return;
            }
            // A missing attribute reads as false. A value that is not a valid boolean makes the
            // cast throw FormatException.
            JoinFieldResults = (bool?)root.Attribute("JoinFieldResults") ?? false;
            foreach (XElement e in root.Elements("FieldJoin"))
            {
                // Names are matched case-insensitively against the current fields and stored with
                // the field's own spelling.
                DataField df = FindField((string)e.Attribute("Name"));
                if (df != null)
                {
                    _orJoinedFields.Add(df.FieldName);
                }
            }
            if ((bool?)root.Attribute("Quick") ?? false)
            {
                DataField[] fields = root.Elements("QuickField")
                    .Select(e => FindField((string)e.Attribute("Name")))
                    .Where(df => df != null)
                    .ToArray();
                string[] words = root.Elements("QuickWord").Select(e => e.Value).ToArray();
                // Quick mode is restored only if at least one known field and one word remain. The
                // words are taken as stored, without SetQuick's trimming.
                if (fields.Length > 0 && words.Length > 0)
                {
                    _quick = true;
                    _quickFields = fields;
                    _quickWords = words;
                }
            }
            else
            {
                foreach (XElement e in root.Elements("Token"))
                {
                    DataField df = FindField((string)e.Attribute("Field"));
                    // A token naming a field this builder lacks is skipped before deserializing.
                    TokenBase token = df == null ? null : TokenBase.Deserialize(e, df);
                    // Incomplete tokens and repeated Ids are skipped, so only the first token with
                    // a given Id is kept.
                    if (token != null && token.IsComplete && !_tokens.Any(t => t.Id == token.Id))
                    {
                        token.Builder = this;
                        token.Changed += Token_Changed;
                        _tokens.Add(token);
                    }
                }
            }
            // Runs even when nothing was loaded, so FilterChanged is raised in every case that
            // reaches this point.
            OnFilterEdited();
        }

        /// <summary>
        /// The filters saved in the settings of the configuration item.
        /// </summary>
        public IGingerFilterProfile[] GetProfiles(GingerAppManager appManager, int configID)
        {
            List<IGingerFilterProfile> result = new List<IGingerFilterProfile>();
            if (appManager == null)
            {
                return result.ToArray();
            }
            // Only string settings of this configuration item are searched.
            foreach (string name in appManager.Settings.GetPropertyNames(SettingsManager.SettingPropertyType.String, configID))
            {
                if (name.StartsWith(FILTER_SETTING_PREFIX, StringComparison.Ordinal))
                {
                    string filter = appManager.Settings.ReadStringProperty(configID, name, string.Empty);
                    result.Add(new DataFieldsFilterProfile(configID, name.Substring(FILTER_SETTING_PREFIX.Length), filter));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Loads the saved filter; null clears the filter.
        /// </summary>
        public void SetProfile(IGingerFilterProfile profile)
        {
            if (profile == null)
            {
                Clear(false);
                return;
            }
            DataFieldsFilterProfile saved = profile as DataFieldsFilterProfile;
            if (saved == null)
            {
                // Only profiles made by GetProfiles can be applied. Any other profile type throws
                // ArgumentException.
                throw new ArgumentException("Неизвестный вид сохраненного фильтра: " + profile.GetType().Name);
            }
            SetSerializeString(saved.SerializeString);
        }

        private DataField FindField(string fieldName)
        {
            if (_fields == null || string.IsNullOrEmpty(fieldName))
            {
                return null;
            }
            foreach (DataField df in _fields)
            {
                // The first field whose name matches case-insensitively wins.
                if (df != null && string.Equals(df.FieldName, fieldName, StringComparison.OrdinalIgnoreCase))
                {
                    return df;
                }
            }
            return null;
        }

        private void OnFilterEdited()
        {
            // This only switches filtering on, never off, and only when a filter actually exists.
            if (Owner != null && !Owner.Filtered && FilterExists)
            {
                Owner.Filtered = true;
            }
            RaiseFilterChangedEvent();
        }

        private void ClearQuick()
        {
            _quick = false;
            _quickFields = new DataField[0];
            _quickWords = new string[0];
        }

        private void Token_Changed(object sender, EventArgs e)
        {
            // Any change inside an attached token is reported as a filter change.
            RaiseFilterChangedEvent();
        }

        private void Detach(TokenBase token)
        {
            token.Changed -= Token_Changed;
            // A detached token no longer points back to this builder.
            token.Builder = null;
        }

        private void DetachAll()
        {
            foreach (TokenBase t in _tokens)
            {
                Detach(t);
            }
        }
    }
}
