using System;

namespace GingerCore
{
    /// <summary>
    /// A component in a helper window: it shows data for parameters, which it can take from the
    /// program's current values (listening) or from what it is given.
    /// </summary>
    public interface IHelper : IGingerComponent
    {
        event EventHandler OnParametersChanged;

        event EventHandler OnListenContextEnableChanged;

        string[] ContextParameterNames { get; }

        IEntityManager[] ContextEntityListening { get; }

        bool ListenContextEnabled { get; set; }

        void SetParameterValue(string parameterName, object value);

        void Reload();

        void RaiseParametersChanged();

        string GetParametersTitle();
    }
}
