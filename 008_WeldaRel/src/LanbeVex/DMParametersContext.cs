using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace LanbeVex
{
    public class DMParametersContext
    {
        /// <summary>
        /// Every instance lookup goes through this virtual method, so a subclass can change how
        /// names are matched. The static NormalizeParameter is not affected by overrides. A null
        /// name throws.
        /// </summary>
        protected virtual string normalizeParameter(string parameterName)
        {
            if (parameterName.StartsWith("@"))
            {
                return parameterName.Substring(1);
            }
            return parameterName;
        }

        public static string NormalizeParameter(string parameterName)
        {
            if (parameterName.StartsWith("@"))
            {
                return parameterName.Substring(1);
            }
            return parameterName;
        }

        /// <summary>
        /// Replaces the dictionary with one using the given comparer. All stored values are
        /// discarded.
        /// </summary>
        protected void initDict(StringComparer comparer)
        {
            _dict = new Dictionary<string, object>(comparer);
        }

        static string INI_FORMAT = "{0}={1}";

        Dictionary<string, object> _dict;

        /// <summary>
        /// Default constructor
        /// </summary>
        public DMParametersContext()
        {
            _dict = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameterName">initial parameter name</param>
        /// <param name="value">initial parameter value</param>
        public DMParametersContext(string parameterName, object value)
        {
            _dict = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
            AddParameterValue(parameterName, value);
        }

        /// <summary>
        /// Constructor filling context with given Data Row values. 
        /// </summary>
        /// <param name="row"></param>
        public DMParametersContext(DataRow row)
        {
            // The row must be readable, because every column is read without a state check. DBNull
            // values are stored as they are.
            _dict = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                AddParameterValue(row.Table.Columns[i].ColumnName, row[i]);
            }
        }

        /// <summary>
        /// Returns the number of parameters in the context.
        /// </summary>
        public int Count
        {
            get
            {
                return _dict.Keys.Count;
            }
        }

        /// <summary>
        /// Adds or replace parameter value.
        /// </summary>
        /// <param name="parameterName">name of parameter</param>
        /// <param name="value">value of parameter</param>
        public void AddParameterValue(string parameterName, object value)
        {
            // When the name already exists, the first spelling of the key is kept and only the
            // value is replaced. After "@ID" and then "id", GetParamNames still reports "ID".
            string normalName = normalizeParameter(parameterName);
            if (_dict.ContainsKey(normalName))
            {
                _dict[normalName] = value;
            }
            else
            {
                _dict.Add(normalName, value);
            }
        }

        /// <summary>
        /// Adds and alias for existing parameter. If parameter name doesn't exist 
        /// no changes will be made.
        /// </summary>
        /// <param name="aliasName">alias name to add</param>
        /// <param name="parameterName">Parameter name for which to add an alias</param>
        public void AddAlias(string aliasName, string parameterName)
        {
            if (!ParameterExist(parameterName)) return;
            // The alias receives the current value. A later change to the original name does not
            // reach the alias.
            AddParameterValue(aliasName, GetValue(parameterName));
        }

        /// <summary>
        /// Clears the parameters.
        /// </summary>
        public void Clear()
        {
            _dict.Clear();
        }

        /// <summary>
        /// Returns parameter value by name.
        /// </summary>
        /// <param name="parameterName">parameter name</param>
        /// <returns></returns>
        public object GetValue(string parameterName)
        {
            string normalName = normalizeParameter(parameterName);
            if (_dict.ContainsKey(normalName))
            {
                return _dict[normalName];
            }
            // A missing name returns null, the same result as a stored null. Use ParameterExist to
            // tell the two apart.
            return null;
        }

        /// <summary>
        /// Returns the value of a parameter as float with a tolerant conversion.
        /// </summary>
        /// <param name="parameterName">the name of the parameter to convert into a float value</param>
        /// <param name="defaultValue">the value to return in conversion error</param>
        /// <returns></returns>
        public float ValueAsFloat(string parameterName, float defaultValue)
        {
            object val = GetValue(parameterName);
            if (val == null) return defaultValue;
            try
            {
                // DBNull and unparsable strings end in the catch and return defaultValue. Strings
                // are parsed with the current culture.
                return Convert.ToSingle(val);
            }
            catch
            {
                return defaultValue;
            }
        }

        public string ValueAsString(string parameterName, string defaultValue)
        {
            object val = GetValue(parameterName);
            if (val == null) return defaultValue;
            try
            {
                // DBNull converts to an empty string here, not to defaultValue.
                return Convert.ToString(val);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Returns the value of a parameter as bool with a tolerant conversion.
        /// </summary>
        /// <param name="parameterName">the name of the parameter to convert as bool</param>
        /// <param name="defaultValue">the default value to return in a conversion error</param>
        /// <returns></returns>
        public bool ValueAsBool(string parameterName, bool defaultValue)
        {
            object val = GetValue(parameterName);
            if (val == null) return defaultValue;
            try
            {
                // Strings must be "True" or "False" in any case; "1" or "yes" return defaultValue.
                // Any non-zero number converts to true.
                return Convert.ToBoolean(val);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the parameter value as integer with tolerant mode.
        /// If value cannot be converted into integer, default value is returned.
        /// If the name of the parameter does not exists, the default value is returned.
        /// </summary>
        /// <param name="parameterName">name of the integer parameter</param>
        /// <param name="defaultValue">value to return in case the parameter name is not found or value is invalid</param>
        /// <returns></returns>
        public int ValueAsInteger(string parameterName, int defaultValue)
        {
            object val = GetValue(parameterName);
            if (val == null) return defaultValue;
            try
            {
                // Floating values round half to even, so 2.5 gives 2 and 3.5 gives 4. The string
                // "2.5" or an out-of-range number returns defaultValue.
                return Convert.ToInt32(val);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Checks if the parameter by given name exists
        /// </summary>
        /// <param name="parameterName">the name of the parameter to check if exists</param>
        /// <returns></returns>
        public bool ParameterExist(string parameterName)
        {
            // Null and empty names return false instead of throwing during normalization.
            if (string.IsNullOrEmpty(parameterName)) return false;
            string normalName = normalizeParameter(parameterName);
            return _dict.ContainsKey(normalName);
        }

        /// <summary>
        /// Gets the collection of all parameter names.
        /// </summary>
        /// <returns></returns>
        public string[] GetParamNames()
        {
            // A snapshot copy, so callers can add or remove parameters while looping over the
            // result.
            List<string> buffer = new List<string>(_dict.Keys);
            return buffer.ToArray();
        }

        /// <summary>
        /// Names that are absent are always added, and existing ones are replaced only when
        /// overWrite is true. OnAfterJoined is raised after every call with a non-null context,
        /// even when nothing changed.
        /// </summary>
        public void Join(DMParametersContext context, bool overWrite)
        {
            if (context == null) return;
            string[] names = context.GetParamNames();
            for (int i = 0; i < names.Length; i++)
            {
                if (ParameterExist(names[i]))
                {
                    if (overWrite)
                    {
                        AddParameterValue(names[i], context.GetValue(names[i]));
                    }
                }
                else
                {
                    AddParameterValue(names[i], context.GetValue(names[i]));
                }
            }
            if (OnAfterJoined != null) OnAfterJoined(this, new EventArgs());
        }

        public void RetrieveValues(DMParametersContext sourceContext)
        {
            // Only names already in this context are updated, and extra names in the source are
            // ignored. A null sourceContext throws.
            string[] myParams = GetParamNames();
            for (int i = 0; i < myParams.Length; i++)
            {
                if (sourceContext.ParameterExist(myParams[i]))
                {
                    AddParameterValue(myParams[i], sourceContext.GetValue(myParams[i]));
                }
            }
        }

        /// <summary>
        /// Collects the values from DataRow of Dataset. For all parameters that are not
        /// found in the given DataRow, existing values are not changed.
        /// </summary>
        /// <param name="row"></param>
        public void RetrieveValues(DataRow row)
        {
            // Deleted and detached rows leave the context unchanged.
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) return;
            string[] myParams = GetParamNames();
            for (int i = 0; i < myParams.Length; i++)
            {
                if (row.Table.Columns.IndexOf(myParams[i]) >= 0)
                {
                    AddParameterValue(myParams[i], row[myParams[i]]);
                }
            }
        }

        /// <summary>
        /// Clears the existing data and fills the context with the
        /// values taken from DataRow of Dataset.
        /// </summary>
        /// <param name="row"></param>
        public void Refill(DataRow row)
        {
            // The context is cleared before the checks, so a null, deleted or detached row leaves
            // it empty.
            Clear();
            if (row == null) return;
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) return;
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                AddParameterValue(row.Table.Columns[i].ColumnName, row[i]);
            }
        }


        /// <summary>
        /// Saves the parameters into INI file
        /// </summary>
        /// <param name="fileName">fileName</param>
        public void SaveToINIFile(string fileName)
        {
            List<string> valuesBuffer = new List<string>(_dict.Keys.Count);
            foreach (string Key in _dict.Keys)
            {
                // Every value must be non-null, because ToString is called on each one. DBNull is
                // written as "x=", which ReadFromPairs skips, so that name is gone after
                // reloading.
                valuesBuffer.Add(
                    string.Format(INI_FORMAT,Key, _dict[Key].ToString()));
            }
            // An existing file is overwritten. Lines appear in dictionary enumeration order.
            File.WriteAllLines(fileName, valuesBuffer.ToArray());
        }

        /// <summary>
        /// Fills the dictionary based on the data from INI file
        /// </summary>
        /// <param name="fileName">file name with full path</param>
        public void ReadFromINIFile(string fileName)
        {
            // The context is cleared before reading, so if the file cannot be read the context
            // stays empty.
            Clear();
            string[] iniBuffer = File.ReadAllLines(fileName);
            ReadFromPairs(iniBuffer);
        }


        public void ReadFromINIString(string value, string valuesSplitter)
        {
            // Each character of valuesSplitter is its own separator; ";\n" splits on either one.
            // Unlike ReadFromINIFile, existing values are kept, and matching names are
            // overwritten.
            string[] iniBuffer = value.Split(valuesSplitter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            ReadFromPairs(iniBuffer);
        }

        /// <summary>
        /// Fills the dictionary 
        /// </summary>
        /// <param name="lines">each line must be valid 
        /// parameter=value pair separated by equal sign</param>
        public void ReadFromPairs(string[] lines)
        {
            if (lines == null) return;
            for (int i = 0; i < lines.Length; i++)
            {
                // Pieces are not trimmed, and empty pieces are dropped. "x = 5" stores key "x "
                // with value " 5". "x=1=2" sets x to "1", "x==5" sets x to "5", and "=5" is
                // skipped.
                string[] pair = lines[i].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (pair.Length >= 2)
                {
                    AddParameterValue(pair[0], pair[1]);
                }
            }
        }

        /// <summary>
        /// Present the string as array of comma separated values
        /// which can be names of parameters enclosed with []
        /// and gets their values and returns as array
        /// </summary>
        /// <param name="argumentString">the string that represents coma sepparated values and 
        /// names of the parameters to get values for. the names of the parameters have to be enclosed in []</param>
        /// <returns></returns>
        public object[] ReturnArgumentValues(string argumentString)
        {
            // Each item is trimmed, and one leading "[" and one trailing "]" are removed
            // independently. The rest is looked up as a name, so "[a], b" returns the values of a
            // and b. Unknown names give null.
            string[] rawParams = argumentString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<object> buffer = new List<object>(rawParams.Length);
            for (int i = 0; i < rawParams.Length; i++)
            {
                string param = rawParams[i].Trim();
                if (param.StartsWith("["))
                {
                    param = param.Substring(1);
                }
                if (param.EndsWith("]"))
                {
                    param = param.Substring(0, param.Length - 1);
                }
                buffer.Add(GetValue(param));
            }
            return buffer.ToArray();
        }

        /// <summary>
        /// Fills the paraers from array of key-value pairs. 
        /// </summary>
        /// <param name="pairs"> string array with values presented as 
        /// key=value pairs. In this case the keys will be destination parameter names 
        /// and values its assigned values which can be literals or names of source parameters
        /// enclosed in square brackets [parameter]. If source parameter name is found.
        /// If at least one additnioal parameter names are used within value 
        /// sections, the additioanl context has to be provided.</param>
        /// <param name="valuesContext">the context from wich values are taken when specific parameters
        /// names are defined.</param>
        public void FillFromKeyValuePairs(string[] pairs, DMParametersContext valuesContext)
        {
            // A line needs exactly two non-empty pieces around "=", and both are trimmed. "T=[S]"
            // copies the value of S from valuesContext, or null if S is missing there. Without
            // valuesContext, "[S]" is stored as literal text.
            if (pairs == null) return;
            for(int i=0; i<pairs.Length;i++)
            {
                string[] pair = pairs[i].Split(
                    new char[]{'='},
                    StringSplitOptions.RemoveEmptyEntries);
                if(pair != null && pair.Length == 2)
                {
                    string value = pair[1].Trim();
                    if(valuesContext != null && value.StartsWith("[") && value.EndsWith("]"))
                    {
                        value = value.Substring(1, value.Length - 2);
                        AddParameterValue(
                            pair[0].Trim(), 
                            valuesContext.GetValue(value));
                    }
                    else
                    {
                        AddParameterValue(pair[0].Trim(), value);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the paraers from array of key-value pairs. 
        /// </summary>
        /// <param name="pairs">string array with values presented as 
        /// key=value pairs. In this case the keys will be destination parameter names 
        /// and values its assigned values which can be literals or names of source parameters
        /// enclosed in square brackets [parameter]. If source parameter name is found.</param>
        public void FillFromKeyValuePairs(string[] pairs)
        {
            FillFromKeyValuePairs(pairs, null);
        }

        public SortedDictionary<string, string> ExtractSortedDictionary()
        {
            // The default string comparer is used, so ordering and case follow it rather than this
            // context's comparer. A null value throws on ToString.
            SortedDictionary<string, string> buffer = new SortedDictionary<string, string>();
            foreach (string key in _dict.Keys)
            {
                buffer.Add(key, _dict[key].ToString());
            }
            return buffer;
        }

        /// <summary>
        /// Raised only by Join.
        /// </summary>
        public event EventHandler OnAfterJoined;        
    }
}
