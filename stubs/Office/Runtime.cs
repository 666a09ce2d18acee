// Stand-in for the Office add-in runtime (Microsoft.Office.Tools, Microsoft.Office.Tools.Word,
// Microsoft.Office.Tools.Ribbon and Microsoft.VisualStudio.Tools.Applications.Runtime), which runs
// inside Office and cannot run here. A host creates the add-in with an ApplicationFactory and a
// HostServiceProvider, then runs it through IEntryPoint as Office does. Task panes, smart tags,
// ribbons and the data cache hold nothing: the add-in has none.
using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    /// <summary>Marks the class that the runtime starts.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }

    /// <summary>How a host runs an add-in: the first three in order at load, OnShutdown at unload.</summary>
    public interface IEntryPoint
    {
        void Initialize();
        void InitializeDataBindings();
        void FinishInitialization();
        void OnShutdown();
    }

    /// <summary>The data cache of a document-level solution; an add-in's host hands in none.</summary>
    public interface ICachedDataHost
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }
}

namespace Microsoft.Office.Tools
{
    public class AddInBase : IEntryPoint
    {
        private readonly IServiceProvider serviceProvider;

        public AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        protected ICachedDataHost DataHost
        {
            get { return (ICachedDataHost)serviceProvider.GetService(typeof(ICachedDataHost)); }
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeDataBindings()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnStartup()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            Shutdown?.Invoke(this, EventArgs.Empty);
        }

        protected void BeginInit()
        {
        }

        protected void EndInit()
        {
        }

        /// <summary>The host's object of the given type, such as Word's Application.</summary>
        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)serviceProvider.GetService(type);
        }

        void IEntryPoint.Initialize()
        {
            Initialize();
        }

        void IEntryPoint.InitializeDataBindings()
        {
            InitializeDataBindings();
        }

        void IEntryPoint.FinishInitialization()
        {
            FinishInitialization();
        }

        void IEntryPoint.OnShutdown()
        {
            OnShutdown();
        }
    }

    /// <summary>Serves the host's objects, by type, to the add-in.</summary>
    public class HostServiceProvider : IServiceProvider
    {
        private readonly object[] services;

        public HostServiceProvider(params object[] services)
        {
            this.services = services;
        }

        public object GetService(Type serviceType)
        {
            return Array.Find(services, serviceType.IsInstanceOfType);
        }
    }

    public class Factory
    {
        public Ribbon.RibbonFactory GetRibbonFactory()
        {
            return new Ribbon.RibbonFactory();
        }
    }

    public sealed class CustomTaskPaneCollection : ISupportInitialize, IDisposable
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
        }
    }

    public sealed class SmartTagCollection : ISupportInitialize, IDisposable
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace Microsoft.Office.Tools.Word
{
    public class ApplicationFactory : Factory
    {
        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent)
        {
            return new CustomTaskPaneCollection();
        }

        public SmartTagCollection CreateSmartTagCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent)
        {
            return new SmartTagCollection();
        }

        public Document GetVstoObject(Microsoft.Office.Interop.Word.Document document)
        {
            return new Document(document);
        }
    }

    public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);

    public class SelectionEventArgs : EventArgs
    {
    }

    /// <summary>A Word document with the runtime's events.</summary>
    public class Document
    {
        public Document(Microsoft.Office.Interop.Word.Document document)
        {
            document.Application.WindowSelectionChange += selection =>
            {
                if (document.Application.ActiveDocument == document)
                {
                    SelectionChange?.Invoke(this, new SelectionEventArgs());
                }
            };
        }

        public event SelectionEventHandler SelectionChange;
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonFactory
    {
    }

    public class RibbonCollectionBase
    {
        protected RibbonCollectionBase(RibbonFactory factory)
        {
        }
    }
}
