using System;
using System.Collections;
using System.Collections.Generic;

namespace GingerCore.Config
{
    /// <summary>
    /// The parameters of a command, in order.
    /// </summary>
    public class ConfigParametersList : IEnumerable<ConfigParameter>
    {
        private readonly List<ConfigParameter> _parameters;

        public ConfigParametersList(IEnumerable<ConfigParameter> parameters)
        {
            _parameters = new List<ConfigParameter>(parameters);
        }

        public int Count
        {
            get { return _parameters.Count; }
        }

        public ConfigParameter this[int index]
        {
            get { return _parameters[index]; }
        }

        /// <summary>
        /// The parameter of that name, with or without its @ prefix; null when there is none.
        /// </summary>
        public ConfigParameter GetParameterByName(string parameterName)
        {
            string wanted = Normalize(parameterName);
            foreach (ConfigParameter parameter in _parameters)
            {
                if (string.Equals(Normalize(parameter.ParameterName), wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return parameter;
                }
            }
            return null;
        }

        /// <summary>
        /// The context name a parameter takes its value from: the configured one, or the name
        /// without its @ prefix.
        /// </summary>
        public string GetContextNameFromParameterName(string parameterName)
        {
            ConfigParameter parameter = GetParameterByName(parameterName);
            return parameter == null ? Normalize(parameterName) : parameter.ContextName;
        }

        /// <summary>
        /// The entity managers of the parameters bound to a configuration entity.
        /// </summary>
        public IEntityManager[] ExtractEntities(GingerAppManager appManager)
        {
            List<IEntityManager> result = new List<IEntityManager>();
            if (appManager == null)
            {
                return result.ToArray();
            }
            List<int> seen = new List<int>();
            foreach (ConfigParameter parameter in _parameters)
            {
                if (parameter.ConfigEntityID == 0 || seen.Contains(parameter.ConfigEntityID))
                {
                    continue;
                }
                seen.Add(parameter.ConfigEntityID);
                IEntityManager manager = appManager.GetEntityManager(parameter.ConfigEntityID);
                if (manager != null)
                {
                    result.Add(manager);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The input parameters by context name with their defaults, or, when
        /// useGlobalContext, with the global context value of their entity where there is one.
        /// </summary>
        public GingerContext GetParametersDefaultValueContext(GingerAppManager appManager, bool useGlobalContext)
        {
            GingerContext context = new GingerContext();
            foreach (ConfigParameter parameter in _parameters)
            {
                if (parameter.Direction == ParameterDirectionConfig.Out || parameter.Direction == ParameterDirectionConfig.ReturnValue)
                {
                    continue;
                }
                if (useGlobalContext && appManager != null && parameter.ConfigEntityID != 0 && appManager.GlobalContextEntityExist(parameter.ConfigEntityID))
                {
                    context.Add(parameter.ContextName, appManager.GlobalContextValueGet(parameter.ConfigEntityID));
                }
                else
                {
                    context.Add(parameter.ContextName, parameter.GetDefaultValue(appManager));
                }
            }
            return context;
        }

        public IEnumerator<ConfigParameter> GetEnumerator()
        {
            return _parameters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static string Normalize(string parameterName)
        {
            return (parameterName ?? string.Empty).Trim().TrimStart('@', ':', '?');
        }
    }
}
