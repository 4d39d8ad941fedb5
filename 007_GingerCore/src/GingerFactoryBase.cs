/*
 * Picks one of two creation paths by whether a program was given: with one, resolving the type and
 * building the object are left to the program's CreateConfiguredObject; without one, a connector
 * is built here through the overridable CreateObject, type-checked and given its configuration.
 * Services have only the program path.
 */
using System;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// Creates the objects a configuration names by type. With a program, each object gets it
    /// and its configuration (SetAppManager); without one, a connector gets only its
    /// configuration (SetConfig), enough to test a connection.
    /// </summary>
    public class GingerFactoryBase
    {
        /// <summary>
        /// Null after the parameterless constructor; this alone selects the creation path.
        /// </summary>
        private readonly GingerAppManager _appManager;

        public GingerFactoryBase()
        {
        }

        public GingerFactoryBase(GingerAppManager appManager)
        {
            _appManager = appManager;
        }

        /// <summary>
        /// The default needs a public parameterless constructor; a subclass can override it to
        /// build connectors another way.
        /// </summary>
        public virtual object CreateObject(Type type)
        {
            return Activator.CreateInstance(type);
        }

        public IDataConnector CreateDataConnector(ConfigDataConnector config)
        {
            Type type = config.GetExtendedConfigurableType();
            if (_appManager != null)
            {
                return _appManager.CreateConfiguredObject<IDataConnector>(config, type, "коннектором данных");
            }
            // A configuration whose type cannot be resolved fails here, naming its display name.
            if (type == null)
            {
                throw new InvalidOperationException("Не найден тип коннектора '" + config.DisplayName + "'");
            }
            IDataConnector connector = CreateObject(type) as IDataConnector;
            // The as-cast yields null for a type that is not a connector, so this reports it
            // instead of failing later.
            if (connector == null)
            {
                throw new InvalidOperationException("'" + config.DisplayName + "' не является коннектором данных");
            }
            connector.SetConfig(config);
            return connector;
        }

        public IGingerService CreateService(ConfigService config)
        {
            // Without a program no service is created; this always throws.
            if (_appManager == null)
            {
                throw new InvalidOperationException("Сервис '" + config.DisplayName + "' создается только программой");
            }
            return _appManager.CreateConfiguredObject<IGingerService>(config, config.GetExtendedConfigurableType(), "сервисом");
        }
    }
}
