// Stand-in for MvvmCross 3's Cirrious.MvvmCross.ViewModels: property-changed helpers, navigation requests handed to the view dispatcher, view models, commands, the application and app start.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.ViewModels
{
    public enum MvxRequestedByType
    {
        Unknown,
        UserAction,
        Bookmark,
        AutomatedService,
        Other,
        Bootstrap,
        CustomPresenter,
        NavigationHistoryPop,
        NewStackNoAction,
        Programmatic
    }

    public class MvxRequestedBy
    {
        public static readonly MvxRequestedBy Unknown = new MvxRequestedBy(MvxRequestedByType.Unknown);
        public static readonly MvxRequestedBy UserAction = new MvxRequestedBy(MvxRequestedByType.UserAction);

        public MvxRequestedBy()
            : this(MvxRequestedByType.Unknown)
        {
        }

        public MvxRequestedBy(MvxRequestedByType requestedByType)
            : this(requestedByType, null)
        {
        }

        public MvxRequestedBy(MvxRequestedByType requestedByType, string additionalInfo)
        {
            Type = requestedByType;
            AdditionalInfo = additionalInfo;
        }

        public MvxRequestedByType Type { get; set; }
        public string AdditionalInfo { get; set; }
    }

    public class MvxPresentationHint
    {
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest()
        {
        }

        public MvxViewModelRequest(Type viewModelType, IMvxBundle parameterBundle, IMvxBundle presentationBundle, MvxRequestedBy requestedBy)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterBundle == null ? null : parameterBundle.Data;
            PresentationValues = presentationBundle == null ? null : presentationBundle.Data;
            RequestedBy = requestedBy;
        }

        public Type ViewModelType { get; set; }
        public IDictionary<string, string> ParameterValues { get; set; }
        public IDictionary<string, string> PresentationValues { get; set; }
        public MvxRequestedBy RequestedBy { get; set; }
    }

    public class MvxViewModelRequest<TViewModel> : MvxViewModelRequest where TViewModel : IMvxViewModel
    {
        public MvxViewModelRequest(IMvxBundle parameterBundle, IMvxBundle presentationBundle, MvxRequestedBy requestedBy)
            : base(typeof(TViewModel), parameterBundle, presentationBundle, requestedBy)
        {
        }
    }

    public abstract class MvxNotifyPropertyChanged : MvxMainThreadDispatchingObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body as MemberExpression;
            if (body == null && property.Body is UnaryExpression)
                body = ((UnaryExpression)property.Body).Operand as MemberExpression;
            if (body == null)
                throw new ArgumentException("Expected a property expression, got " + property, "property");
            RaisePropertyChanged(body.Member.Name);
        }

        public void RaisePropertyChanged(string whichProperty)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));
        }

        public void RaiseAllPropertiesChanged()
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(string.Empty));
        }

        // Raised on the main thread, through the dispatcher when one is registered.
        public void RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            InvokeOnMainThread(() =>
            {
                var handler = PropertyChanged;
                if (handler != null)
                    handler(this, changedArgs);
            });
        }
    }

    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        protected IMvxViewDispatcher ViewDispatcher
        {
            get
            {
                IMvxViewDispatcher dispatcher;
                return MvxSingleton<IMvxIoCProvider>.Instance != null && Mvx.TryResolve(out dispatcher) ? dispatcher : null;
            }
        }

        protected bool ChangePresentation(MvxPresentationHint hint)
        {
            var dispatcher = ViewDispatcher;
            return dispatcher != null && dispatcher.ChangePresentation(hint);
        }

        protected bool ShowViewModel<TViewModel>(object parameterValuesObject, IMvxBundle presentationBundle = null, MvxRequestedBy requestedBy = null)
            where TViewModel : IMvxViewModel
        {
            return ShowViewModel(typeof(TViewModel), new MvxBundle(MvxBundle.ToSimplePropertyDictionary(parameterValuesObject)), presentationBundle, requestedBy);
        }

        protected bool ShowViewModel<TViewModel>(IMvxBundle parameterBundle = null, IMvxBundle presentationBundle = null, MvxRequestedBy requestedBy = null)
            where TViewModel : IMvxViewModel
        {
            return ShowViewModel(typeof(TViewModel), parameterBundle, presentationBundle, requestedBy);
        }

        // The same request under the argument name navigationSettings, as the callers name it.
        protected bool ShowViewModel<TViewModel>(MvxRequestedBy navigationSettings)
            where TViewModel : IMvxViewModel
        {
            return ShowViewModel(typeof(TViewModel), null, null, navigationSettings);
        }

        protected bool ShowViewModel(Type viewModelType, MvxRequestedBy navigationSettings)
        {
            return ShowViewModel(viewModelType, null, null, navigationSettings);
        }

        protected bool ShowViewModel(Type viewModelType, IMvxBundle parameterBundle = null, IMvxBundle presentationBundle = null, MvxRequestedBy requestedBy = null)
        {
            var dispatcher = ViewDispatcher;
            return dispatcher != null
                && dispatcher.ShowViewModel(new MvxViewModelRequest(viewModelType, parameterBundle, presentationBundle, requestedBy));
        }
    }

    public interface IMvxViewModel
    {
        MvxRequestedBy RequestedBy { get; set; }
        void Init(IMvxBundle parameters);
        void ReloadState(IMvxBundle state);
        void Start();
        void SaveState(IMvxBundle state);
    }

    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
        protected MvxViewModel()
        {
            RequestedBy = MvxRequestedBy.Unknown;
        }

        public MvxRequestedBy RequestedBy { get; set; }

        public void Init(IMvxBundle parameters)
        {
            InitFromBundle(parameters);
        }

        public void ReloadState(IMvxBundle state)
        {
            ReloadFromBundle(state);
        }

        public virtual void Start()
        {
        }

        public void SaveState(IMvxBundle state)
        {
            SaveStateToBundle(state);
        }

        protected virtual void InitFromBundle(IMvxBundle parameters)
        {
        }

        protected virtual void ReloadFromBundle(IMvxBundle state)
        {
        }

        protected virtual void SaveStateToBundle(IMvxBundle bundle)
        {
        }
    }

    public class MvxNullViewModel : MvxViewModel
    {
    }

    public static class MvxViewModelExtensions
    {
        // Calls every public method of that name: one taking a non-simple type gets the bundle read into it, the others get their arguments by parameter name.
        public static void CallBundleMethods(this IMvxViewModel viewModel, string methodName, IMvxBundle bundle)
        {
            var methods = viewModel.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                                   .Where(m => m.Name == methodName && !m.IsAbstract);
            foreach (var method in methods)
            {
                var parameters = method.GetParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType == typeof(IMvxBundle))
                    continue;
                if (parameters.Length == 1 && !MvxBundle.IsSimpleType(parameters[0].ParameterType))
                    method.Invoke(viewModel, new[] { bundle.Read(parameters[0].ParameterType) });
                else
                    method.Invoke(viewModel, bundle.CreateArgumentList(parameters, viewModel.GetType().Name).ToArray());
            }
        }

        // The bundle holds what SaveState() methods return, written as properties, then what SaveState(bundle) adds.
        public static IMvxBundle SaveStateBundle(this IMvxViewModel viewModel)
        {
            var bundle = new MvxBundle();
            var methods = viewModel.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                                   .Where(m => m.Name == "SaveState" && m.ReturnType != typeof(void) && m.GetParameters().Length == 0);
            foreach (var method in methods)
            {
                var state = method.Invoke(viewModel, new object[0]);
                if (state != null)
                    bundle.Write(state);
            }
            viewModel.SaveState(bundle);
            return bundle;
        }
    }

    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState);
    }

    // Builds the view model through IoC, then Init (bundle and by-name forms), ReloadState when there is saved state, Start, and gives it the request's RequestedBy.
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState)
        {
            if (request.ViewModelType == typeof(MvxNullViewModel))
                return new MvxNullViewModel();

            var viewModel = (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);

            var parameters = new MvxBundle(request.ParameterValues ?? new Dictionary<string, string>());
            viewModel.Init(parameters);
            viewModel.CallBundleMethods("Init", parameters);
            if (savedState != null)
            {
                viewModel.ReloadState(savedState);
                viewModel.CallBundleMethods("ReloadState", savedState);
            }
            viewModel.Start();
            viewModel.RequestedBy = request.RequestedBy;
            return viewModel;
        }
    }

    public interface IMvxCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    public abstract class MvxCommandBase : MvxMainThreadDispatchingObject
    {
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            InvokeOnMainThread(() =>
            {
                var handler = CanExecuteChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            });
        }
    }

    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) { return _canExecute == null || _canExecute(); }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute();
        }
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        private static T Cast(object parameter) { return parameter == null ? default(T) : (T)parameter; }

        public bool CanExecute(object parameter) { return _canExecute == null || _canExecute(Cast(parameter)); }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute(Cast(parameter));
        }
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        protected IEnumerable<Type> CreatableTypes()
        {
            return CreatableTypes(GetType().GetTypeInfo().Assembly);
        }

        protected IEnumerable<Type> CreatableTypes(Assembly assembly)
        {
            return assembly.CreatableTypes();
        }

        protected void RegisterAppStart(IMvxAppStart appStart)
        {
            Mvx.RegisterSingleton(appStart);
        }
    }
}
