using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;

namespace WellaVik.AndroidUI.Views.FastTransitionRefactoring
{
    /// <summary>
    /// Gives the screen of a view model type: the screen whose ScreenBase&lt;TViewModel&gt; names that
    /// type or its nearest base type. Every ScreenBase&lt;T&gt; of the app is found; a screen built
    /// for layout warm-up (PreloadScreenLayout) is handed out once, by the next Get without a model.
    /// </summary>
    public class ScreenFactory
    {
        private static readonly Dictionary<Type, Type> _ScreenTypes = typeof(ScreenFactory).Assembly.GetTypes()
            .Where(x => !x.IsAbstract && typeof(ScreenBase).IsAssignableFrom(x) && GetViewModelType(x) != null)
            .ToDictionary(GetViewModelType);

        private readonly Dictionary<Type, ScreenBase> _Screens = new Dictionary<Type, ScreenBase>();

        public object Get(Type viewModelType, Activity activity)
        {
            ScreenBase screen;
            if (_Screens.TryGetValue(viewModelType, out screen) && screen.DataContext == null && screen.Parent == null && screen.Context == activity)
            {
                return screen;
            }

            screen = (ScreenBase)Activator.CreateInstance(GetScreenType(viewModelType), activity);
            _Screens[viewModelType] = screen;
            return screen;
        }

        private static Type GetScreenType(Type viewModelType)
        {
            for (var type = viewModelType; type != null; type = type.BaseType)
            {
                Type screenType;
                if (_ScreenTypes.TryGetValue(type, out screenType))
                {
                    return screenType;
                }
            }

            throw new InvalidOperationException("No screen shows " + viewModelType);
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
