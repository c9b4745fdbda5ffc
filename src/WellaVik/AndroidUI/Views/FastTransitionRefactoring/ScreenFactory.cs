using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;

namespace WellaVik.AndroidUI.Views.FastTransitionRefactoring
{
    /// <summary>
    /// Gives the screen of a view model type: the screen whose ScreenBase&lt;TViewModel&gt; names that
    /// type or its nearest base type. Every ScreenBase&lt;T&gt; of the app is found but RoNumberAndVinView,
    /// the older screen of the walk-in reception, whose place ReceptionView holds. The last screen
    /// of each type is kept: a screen built for layout warm-up (PreloadScreenLayout) is handed out by
    /// the next Get, and a closed one (hidden, no longer in the stack) is reused after its model is
    /// destroyed; otherwise a new screen is built.
    /// </summary>
    public class ScreenFactory
    {
        private static readonly Dictionary<Type, Type> _ScreenTypes = typeof(ScreenFactory).Assembly.GetTypes()
            .Where(x => !x.IsAbstract && typeof(ScreenBase).IsAssignableFrom(x) && GetViewModelType(x) != null && x != typeof(Inspection.RoAndVin.RoNumberAndVinView))
            .ToDictionary(GetViewModelType);

        private readonly Dictionary<Type, ScreenBase> _Screens = new Dictionary<Type, ScreenBase>();

        public object Get(Type viewModelType, Activity activity)
        {
            ScreenBase screen;
            if (_Screens.TryGetValue(viewModelType, out screen) && screen.Context == activity)
            {
                if (screen.Visibility == ViewStates.Gone && !((activity as HostActivity)?.ScreenStack.IsInStack(viewModelType) ?? true))
                {
                    screen.CallModelOnDestroy();
                    screen.DestroyModel();
                    ((ViewGroup)screen.Parent)?.RemoveView(screen);
                }

                if (screen.DataContext == null && screen.Parent == null)
                {
                    return screen;
                }
            }

            screen = (ScreenBase)Activator.CreateInstance(GetScreenType(viewModelType), activity);
            _Screens[viewModelType] = screen;
            return screen;
        }

        public static bool Shows(Type viewModelType)
        {
            return FindScreenType(viewModelType) != null;
        }

        private static Type GetScreenType(Type viewModelType)
        {
            return FindScreenType(viewModelType) ?? throw new InvalidOperationException("No screen shows " + viewModelType);
        }

        private static Type FindScreenType(Type viewModelType)
        {
            for (var type = viewModelType; type != null; type = type.BaseType)
            {
                Type screenType;
                if (_ScreenTypes.TryGetValue(type, out screenType))
                {
                    return screenType;
                }
            }

            return null;
        }

        private static Type GetViewModelType(Type screenType)
        {
            for (var type = screenType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ScreenBase<>))
                {
                    return type.GetGenericArguments()[0];
                }
            }

            return null;
        }
    }
}
