/*
 * Keeps the navigation history as a stack of frames. Each frame holds either a live screen view or
 * a serialized description of one: its view model type name, creation argument and saved model
 * state. Forward navigation preloads a screen through ScreenManager, then ShowLastPreloaded pushes
 * a frame for it. Going back pops frames down to a target, preloads that target (rebuilding it
 * from stored data if it has no screen) and shows it. GetSerializedScreenStack and
 * RestoreScreenStack round-trip the stack bottom-to-top as strings. Restored frames stay without a
 * screen until ShowCurrentScreen or a back navigation builds one.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using WellaVik.Common.Helpers;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace WellaVik.AndroidUI.Views.FastTransitionRefactoring
{
    public class ScreenStack
    {
        /// <summary>
        /// Saves each state object as a data-contract string in the given dictionary, keyed by the
        /// assembly-qualified name of its type, so the dictionary holds at most one entry per type.
        /// </summary>
        public class DictionaryModelStateInterop : IModelStateInterop
        {
            private IDictionary<string, string> _Dictionary;

            public DictionaryModelStateInterop(IDictionary<string, string> dictionary)
            {
                if (dictionary == null)
                {
                    throw new ArgumentNullException("dictionary");
                }

                _Dictionary = dictionary;
            }

            /// <summary>
            /// A null state is ignored. The key is the runtime type, while ReadSavedState uses
            /// typeof(TState), so a state saved as a derived type is found only when read back with
            /// that same derived type. Saving a second object of the same type overwrites the
            /// first.
            /// </summary>
            public void SaveState(object state)
            {
                if (state == null)
                {
                    return;
                }

                var typeKey = state.GetType().AssemblyQualifiedName;
                var serialized = SerializationHelper.SerializeDataContract(state);
                _Dictionary[typeKey] = serialized;
            }

            /// <summary>
            /// Returns default(TState) both when no entry exists for the type and when the stored
            /// string is null or empty; otherwise it deserializes the stored string.
            /// </summary>
            public TState ReadSavedState<TState>()
            {
                var typeKey = typeof(TState).AssemblyQualifiedName;
                if (!_Dictionary.TryGetValue(typeKey, out var serialized))
                {
                    return default(TState);
                }
                else if (string.IsNullOrEmpty(serialized))
                {
                    return default(TState);
                }
                else
                {
                    var result = SerializationHelper.DeserializeDataContract<TState>(serialized);
                    return result;
                }
            }
        }

        /// <summary>
        /// Data-contract form of one stack frame, which is what GetSerializedScreenStack writes and
        /// RestoreScreenStack reads for each entry.
        /// </summary>
        [DataContract]
        private class ScreenStackFrameSerializable
        {
            [DataMember]
            public string ViewModelTypeName { get; set; }

            [DataMember]
            public string ViewModelCreationArgumentTypeName { get; set; }

            [DataMember]
            public string ViewModelCreationArgumentSerialized { get; set; }

            [DataMember]
            public Dictionary<string, string> ModelStateDictionary { get; set; }
        }

        /// <summary>
        /// A frame is built in one of three ways: from a live screen (ShowLastPreloaded), from a
        /// type and argument with no screen (AddFrameOrMoveToTop), or from a serialized entry
        /// (RestoreScreenStack). Whether it has a screen is shown by IsInitialized.
        /// </summary>
        private class ScreenStackFrame
        {
            private ScreenStackFrameSerializable _Serializable;
            private Type _ViewModelType;
            private object _ViewModelCreationArg;

            public ScreenStackFrame(ScreenStackFrameSerializable serializable)
            {
                _Serializable = serializable;
                Deserialize();
            }

            public ScreenStackFrame(Type viewModelType, object viewModelCreationArg)
            {
                _ViewModelType = viewModelType;
                _ViewModelCreationArg = viewModelCreationArg;
            }

            /// <summary>
            /// The view model type is not stored here; ViewModelType resolves it later from
            /// Screen.DataContext.
            /// </summary>
            public ScreenStackFrame(ScreenBase screen)
            {
                Screen = screen;
                _ViewModelCreationArg = screen.ViewModelCreationArg;
            }

            /// <summary>
            /// null if screen is not initialized
            /// </summary>
            public ScreenBase Screen { get; set; }

            /// <summary>
            /// return view model type
            /// </summary>
            public Type ViewModelType
            {
                // Caches the type on the first non-null lookup. The cached value is kept even if
                // Screen is later replaced, so a replacement screen must use the same view model
                // type. With no screen and no stored type it returns null and tries again on the
                // next call.
                get
                {
                    if (_ViewModelType == null)
                    {
                        _ViewModelType = Screen?.DataContext?.GetType();
                    }

                    return _ViewModelType;
                }
            }

            public bool IsInitialized
            {
                get
                {
                    return Screen != null;
                }
            }

            /// <summary>
            /// May be null
            /// </summary>
            public object ViewModelCreationArg
            {
                get
                {
                    return _ViewModelCreationArg;
                }
            }

            /// <summary>
            /// A frame restored from storage and still without a screen returns its original
            /// serializable unchanged, so its saved model state survives another save/restore
            /// cycle. A frame with a screen but no DataContext throws. Otherwise a fresh object is
            /// built, and the screen fills a new model-state dictionary through
            /// OnModelSaveScreenState. A frame made from type and argument alone gets an empty
            /// dictionary.
            /// </summary>
            public ScreenStackFrameSerializable ToSerializable()
            {
                if (!IsInitialized && _Serializable != null)
                {
                    return _Serializable;
                }

                if (Screen != null && Screen.DataContext == null)
                {
                    throw new InvalidOperationException("ViewModel is null");
                }

                var result = new ScreenStackFrameSerializable();

                result.ViewModelTypeName = ViewModelType.AssemblyQualifiedName;

                if (ViewModelCreationArg != null)
                {
                    result.ViewModelCreationArgumentTypeName = ViewModelCreationArg.GetType().AssemblyQualifiedName;
                    result.ViewModelCreationArgumentSerialized = SerializationHelper.SerializeDataContract(ViewModelCreationArg);
                }

                result.ModelStateDictionary = new Dictionary<string, string>();
                if (Screen != null)
                {
                    var modelStateInterop = new DictionaryModelStateInterop(result.ModelStateDictionary);
                    Screen.OnModelSaveScreenState(modelStateInterop);
                }

                return result;
            }

            /// <summary>
            /// Runs only from the serializable constructor. It throws when the type name is empty
            /// or Type.GetType cannot resolve it, so one unresolvable entry makes
            /// RestoreScreenStack throw. The creation argument is restored only when both its type
            /// name and payload are non-empty; otherwise it stays null.
            /// </summary>
            private void Deserialize()
            {
                if (IsInitialized)
                {
                    throw new InvalidOperationException("This screen isn't serialized");
                }

                if (string.IsNullOrEmpty(_Serializable.ViewModelTypeName))
                {
                    throw new InvalidOperationException("_Serializable.ViewModelTypeName == null");
                }

                _ViewModelType = Type.GetType(_Serializable.ViewModelTypeName);
                if (_ViewModelType == null)
                {
                    throw new InvalidOperationException(string.Format("View model type {0} not found", _Serializable.ViewModelTypeName));
                }

                if (!string.IsNullOrEmpty(_Serializable.ViewModelCreationArgumentTypeName) && !string.IsNullOrEmpty(_Serializable.ViewModelCreationArgumentSerialized))
                {
                    _ViewModelCreationArg = SerializationHelper.DeserializeDataContract(_Serializable.ViewModelCreationArgumentTypeName, _Serializable.ViewModelCreationArgumentSerialized);
                }
            }

            /// <summary>
            /// Only frames built from a serialized entry carry saved state, so frames created from
            /// a screen or from type and argument return null here. The object is a view over the
            /// stored dictionary itself, not a copy.
            /// </summary>
            public IModelStateInterop GetModelStateInteropObject()
            {
                if (_Serializable == null)
                {
                    return null;
                }

                if (_Serializable.ModelStateDictionary == null)
                {
                    return null;
                }

                var result = new DictionaryModelStateInterop(_Serializable.ModelStateDictionary);
                return result;
            }
        }

        /// <summary>
        /// Stack enumeration runs top-first. _CurrentFrame is normally the top frame, but during
        /// CloseCurrentScreen it keeps pointing at the closing frame after that frame has been
        /// popped.
        /// </summary>
        private Stack<ScreenStackFrame> _Screens = new Stack<ScreenStackFrame>();
        private ScreenStackFrame _CurrentFrame;
        private ScreenManager _ScreenManager;
        private ViewGroup _ParentView;
        /// <summary>
        /// A result waiting to be handed to the current view model once the current frame has a
        /// screen.
        /// </summary>
        private object _LastResultObject;

        public ScreenStack(Activity activity, ViewGroup parentView, ScreenManager screenManager)
        {
            _ParentView = parentView;
            _ScreenManager = screenManager;
        }

        public ScreenBase CurrentScreen
        {
            get
            {
                return _CurrentFrame?.Screen;
            }
        }

        /// <summary>
        /// Does nothing when no screen is preloaded. If the current top frame has the same view
        /// model type as the preloaded screen, that frame is popped first, so the type does not
        /// appear twice in a row. Its view is removed from the parent unless it is the preloaded
        /// screen itself. Example: for [A, B] with another B preloaded, B is popped, A becomes the
        /// screen handed over to be hidden, and [A, B'] results.
        /// </summary>
        public void ShowLastPreloaded(bool animate, Animation showAnimation = null, Animation hideAnimation = null)
        {
            var currentScreen = _CurrentFrame?.Screen;
            if (_ScreenManager.PreloadedScreen != null)
            {
                //remove last instance of the preloaded view model
                var preloadedViewModelType = _ScreenManager.PreloadedScreen?.DataContext.GetType();
                if (preloadedViewModelType != null)
                {
                    if (_CurrentFrame?.ViewModelType == preloadedViewModelType)
                    {
                        if (_CurrentFrame == _Screens.Peek())
                        {
                            _Screens.Pop();
                            _CurrentFrame = _Screens.Count != 0 ? _Screens.Peek() : null;
                            if (currentScreen != _ScreenManager.PreloadedScreen)
                            {
                                if (currentScreen?.Parent == _ParentView)
                                {
                                    _ParentView.RemoveView(currentScreen);
                                }
                            }
                            currentScreen = _CurrentFrame?.Screen;
                        }
                    }
                }

                // The new frame is pushed before showing, so CurrentScreen already returns the
                // preloaded screen while ScreenManager shows it.
                var newScreen = new ScreenStackFrame(_ScreenManager.PreloadedScreen);
                _Screens.Push(newScreen);
                _CurrentFrame = newScreen;

                // When animate is false both animations are null; otherwise a missing argument
                // falls back to the slide-from-right open and slide-to-left close defaults.
                _ScreenManager.ShowLastPreloaded(_ParentView, animate ? showAnimation ?? _ScreenManager.SlideInFromRightOpenAnimation : null, animate ? hideAnimation ?? _ScreenManager.SlideOutToLeftCloseAnimation : null, currentScreen);
            }
        }

        /// <summary>
        /// A preloaded view model of type TViewModel is reused as is, and modelCreationArgument is
        /// then ignored. Otherwise the screen is preloaded with OpenNew before showing.
        /// </summary>
        public void ShowScreen<TViewModel>(object modelCreationArgument, bool animate, Animation showAnimation = null, Animation hideAnimation = null)
            where TViewModel : class
        {
            if (!(_ScreenManager.PreloadedViewModel is TViewModel))
            {
                _ScreenManager.PreloadScreen(typeof(TViewModel), modelCreationArgument, null, ShowScreenFlags.OpenNew);
            }
            ShowLastPreloaded(animate, showAnimation, hideAnimation);
        }

        /// <summary>
        /// Prepares the back-navigation target without changing the stack. It does nothing unless
        /// screenToClose is the current screen, and throws when fewer than two frames exist.
        /// </summary>
        public void PreloadPreviousScreen(ScreenBase screenToClose, View trackedButton, Type targetViewModel = null, ShowScreenFlags showScreenFlags = ShowScreenFlags.GoBack)
        {
            if (_CurrentFrame.Screen != screenToClose)
            {
                return;
            }

            if (_Screens.Count < 2)
            {
                throw new InvalidOperationException();
            }

            // Because the stack enumerates top-first, ElementAt(1) is the frame just below the
            // current one. With a target type, the frame nearest the top whose type is assignable
            // to it is chosen, which can include the current frame.
            var targetViewFrame = targetViewModel == null ? _Screens.ElementAt(1) : _Screens.FirstOrDefault(x => targetViewModel.IsAssignableFrom(x.ViewModelType));
            if (targetViewFrame == null)
            {
                return;
            }

            if (targetViewFrame.IsInitialized)
            {
                _ScreenManager.PreloadScreen(targetViewFrame.Screen, trackedButton, showScreenFlags);
            }
            else
            {
                // A frame without a screen is created from its type, stored argument and saved
                // model state, and the preloaded screen becomes its screen, so it counts as
                // initialized afterwards.
                var modelStateInterop = targetViewFrame.GetModelStateInteropObject();
                _ScreenManager.PreloadScreen(targetViewFrame.ViewModelType, targetViewFrame.ViewModelCreationArg, trackedButton, showScreenFlags | ShowScreenFlags.CreateViewModel | ShowScreenFlags.InsertViewBeforeOld, modelStateInterop);
                targetViewFrame.Screen = _ScreenManager.PreloadedScreen;
            }
        }

        /// <summary>
        /// Put view model to the stack. Remove previous instance of this type, if found
        /// </summary>
        /// <param name="newViewModelType"></param>
        /// <param name="newViewModelCreationArg"></param>
        public void AddFrameOrMoveToTop(Type newViewModelType, object newViewModelCreationArg)
        {
            // Reverse() gives bottom-to-top order, so pushing the frames back keeps their order.
            // Every frame of exactly this type is taken out, and the one nearest the top is moved
            // to the top with its existing screen; in that case newViewModelCreationArg is
            // ignored. Example: [A, B, C] with B gives [A, C, B].
            var stackList = _Screens.Reverse().ToList();
            _Screens.Clear();

            ScreenStackFrame removeFrame = null;
            foreach (var frame in stackList)
            {
                if (frame.ViewModelType == newViewModelType)
                {
                    removeFrame = frame;
                }
                else
                {
                    _Screens.Push(frame);
                }
            }

            if (removeFrame == null)
            {
                // A new frame has no screen; it is built later from this type and argument.
                removeFrame = new ScreenStackFrame(newViewModelType, newViewModelCreationArg);
            }

            _Screens.Push(removeFrame);
            _CurrentFrame = removeFrame;
        }

        public bool IsScreenInitialized(Type targetViewModelType)
        {
            // Compares exact types, not assignability, unlike the target search in
            // CloseCurrentScreen.
            return _Screens.Any(x => x.ViewModelType == targetViewModelType && x.IsInitialized);
        }

        public void RemoveFrameAndDestroy(Type targetViewModelType, bool callDestroy)
        {
            // Rebuilds the stack as in AddFrameOrMoveToTop, dropping every frame of exactly this
            // type. Only the one nearest the top is remembered for destruction and the
            // current-frame check.
            var stackList = _Screens.Reverse().ToList();
            _Screens.Clear();

            ScreenStackFrame removeFrame = null;
            foreach (var frame in stackList)
            {
                if (frame.ViewModelType == targetViewModelType)
                {
                    removeFrame = frame;
                }
                else
                {
                    _Screens.Push(frame);
                }
            }

            if (removeFrame != null)
            {
                if (removeFrame.IsInitialized && callDestroy)
                {
                    var screen = removeFrame.Screen;
                    // Model events are unsubscribed before the model's destroy callbacks run, and
                    // the view is detached last.
                    screen.OnUnsubscribeModelEvents();
                    screen.CallModelOnDestroy();
                    screen.DestroyModel();
                    (screen.Parent as ViewGroup).RemoveView(screen);
                }

                // If the removed frame was current, the new top becomes current, or null when the
                // stack is empty.
                if (removeFrame == _CurrentFrame)
                {
                    _CurrentFrame = _Screens.Count != 0 ? _Screens.Peek() : null;
                }
            }
        }

        /// <summary>
        /// Close the current screen and go back to the previous or target screen
        /// </summary>
        /// <param name="animate"></param>
        /// <param name="screenToClose">May be null. In this case targetViewModel should be set</param>
        /// <param name="targetViewModel">May be null</param>
        /// <param name="newViewModelArg"></param>
        /// <param name="showAnimation"></param>
        /// <param name="hideAnimation"></param>
        public void CloseCurrentScreen(ScreenBase screenToClose, bool animate = true, Type targetViewModel = null, object newViewModelArg = null, Animation showAnimation = null, Animation hideAnimation = null)
        {
            // When screenToClose is null, the current-screen and frame-count checks are skipped,
            // so the target type alone decides where to go back to.
            if (screenToClose == null)
            {
                if (targetViewModel == null)
                {
                    throw new InvalidOperationException("screenToClose and targetViewModel are null");
                }                    
            }
            else 
            {
                if (_CurrentFrame.Screen != screenToClose)
                {
                    return;
                }

                if (_Screens.Count < 2)
                {
                    return;
                }
            }

            // Same target search as PreloadPreviousScreen. When no frame matches, nothing is
            // popped or shown.
            var targetViewFrame = targetViewModel == null ? _Screens.ElementAt(1) : _Screens.FirstOrDefault(x => targetViewModel.IsAssignableFrom(x.ViewModelType));
            if (targetViewFrame == null)
            {
                return;
            }

            // Pops every frame above the target; the loop ends because the target was found in the
            // stack. Popped frames other than the current one are hidden with GoBack if they have
            // a screen. The current screen is left for ShowLastPreloaded to hide with animation.
            while (true)
            {
                var peek = _Screens.Peek();
                if (peek == targetViewFrame)
                {
                    break;
                }
                else
                {
                    _Screens.Pop();
                    if (peek != _CurrentFrame)
                    {
                        if (peek.IsInitialized)
                        {
                            _ScreenManager.HideScreen(peek.Screen, ShowScreenFlags.GoBack);
                        }
                        else
                        {
                            //we don't need to initialize frame to close it
                        }
                    }
                }
            }

            // A target already preloaded, for example by PreloadPreviousScreen, is shown as is.
            // Otherwise, a non-null newViewModelArg replaces the frame's screen with one built on
            // a fresh view model, while a null argument preloads the existing screen for GoBack.
            // newViewModelArg has no effect on a target without a screen or one already preloaded.
            if (targetViewFrame.IsInitialized)
            {
                if (_ScreenManager.PreloadedScreen != targetViewFrame.Screen)
                {
                    ShowScreenFlags preloadOptions;
                    if (newViewModelArg != null)
                    {
                        preloadOptions = ShowScreenFlags.CreateViewModel | ShowScreenFlags.DestroyModelOnHide | ShowScreenFlags.RemoveFromParentView | ShowScreenFlags.InsertViewBeforeOld | ShowScreenFlags.PreloadModelData;
                        _ScreenManager.PreloadScreen(targetViewFrame.ViewModelType, newViewModelArg, null, preloadOptions);
                        targetViewFrame.Screen = _ScreenManager.PreloadedScreen;
                    }
                    else
                    {
                        _ScreenManager.PreloadScreen(targetViewFrame.Screen, null, ShowScreenFlags.GoBack);
                    }
                }
            }
            else
            {
                // A target without a screen is rebuilt from its type, stored creation argument and
                // saved model state.
                var modelStateInterop = targetViewFrame.GetModelStateInteropObject();
                _ScreenManager.PreloadScreen(targetViewFrame.ViewModelType, targetViewFrame.ViewModelCreationArg, null, ShowScreenFlags.CreateViewModel | ShowScreenFlags.DestroyModelOnHide | ShowScreenFlags.RemoveFromParentView | ShowScreenFlags.InsertViewBeforeOld | ShowScreenFlags.PreloadModelData, modelStateInterop);
                targetViewFrame.Screen = _ScreenManager.PreloadedScreen;
            }

            // _CurrentFrame still refers to the closing frame here, so its view model's Result is
            // passed to the target screen.
            var resultViewModel = _CurrentFrame?.Screen?.DataContext as ViewModelBase;
            //model result should be applied before ShowLastPreloaded
            if (resultViewModel?.Result != null)
            {
                targetViewFrame.Screen.OnPreviousScreenResult(resultViewModel.Result);
            }

            // When animate is false no animation is used. Otherwise the defaults are the go-back
            // slides: the new screen comes in from the left and the old one leaves to the right.
            _ScreenManager.ShowLastPreloaded(_ParentView, animate ? showAnimation ?? _ScreenManager.SlideInFromLeftGoBackOpenAnimation : null, animate ? hideAnimation ?? _ScreenManager.SlideOutToRightGoBackCloseAnimation : null, _CurrentFrame?.Screen);

            // Updated only at the end, because the steps above still need the closing frame.
            _CurrentFrame = targetViewFrame;
        }

        /// <summary>
        /// _CurrentFrame is cleared even when the argument is null. Entries are expected
        /// bottom-to-top, as GetSerializedScreenStack writes them, so the last one ends on top.
        /// Empty strings and entries that deserialize to null are skipped. Existing frames are not
        /// cleared, so restored frames are pushed above them. Every restored frame starts without a
        /// screen.
        /// </summary>
        internal void RestoreScreenStack(IList<string> serializedScreenStack)
        {
            _CurrentFrame = null;

            if (serializedScreenStack == null)
            {
                throw new ArgumentNullException("serializedScreenStack");
            }

            var serializableList = serializedScreenStack.Where(x => !string.IsNullOrEmpty(x)).Select(x => SerializationHelper.DeserializeDataContract<ScreenStackFrameSerializable>(x)).Where(x => x != null).ToList();
            if (serializableList.Count == 0)
            {
                return;
            }

            foreach(var item in serializableList)
            {
                _Screens.Push(new ScreenStackFrame(item));
            }

            _CurrentFrame = _Screens.Peek();
        }

        /// <summary>
        /// With a screen, the show steps are replayed on it directly: the model's OnShow (only for
        /// a ViewModelBase), static content, event subscription, visibility, tables, then
        /// OnShowFinished. Without one, the screen is built with its saved state, the pending
        /// result is applied, and it is shown with no animation and no previous screen.
        /// </summary>
        internal void ShowCurrentScreen()
        {
            if (_CurrentFrame == null)
            {
                return;
            }

            if (_CurrentFrame.IsInitialized)
            {
                var screen = _CurrentFrame.Screen;
                if (screen != null)
                {
                    if (screen.DataContext is ViewModelBase)
                    {
                        screen.CallModelOnShow();
                    }

                    screen.OnSetupStaticContent();
                    screen.OnSubscribeModelEvents();
                    screen.Visibility = ViewStates.Visible;
                    screen.OnSetupTables();
                    screen.OnShowFinished();
                }
            }
            else
            {
                var modelStateInterop = _CurrentFrame.GetModelStateInteropObject();

                _ScreenManager.PreloadScreen(_CurrentFrame.ViewModelType, _CurrentFrame.ViewModelCreationArg, null, ShowScreenFlags.CreateViewModel | ShowScreenFlags.DestroyModelOnHide | ShowScreenFlags.RemoveFromParentView | ShowScreenFlags.PreloadModelData, modelStateInterop);
                _CurrentFrame.Screen = _ScreenManager.PreloadedScreen;

                ApplyResultObject();

                _ScreenManager.ShowLastPreloaded(_ParentView, null, null, null);
            }
        }

        /// <summary>
        /// Frames without a screen are skipped. LeaveVisibilityOnHide is passed, unlike the GoBack
        /// hide used in CloseCurrentScreen.
        /// </summary>
        internal void HideCurrentScreen()
        {
            if (_CurrentFrame == null || !_CurrentFrame.IsInitialized)
            {                
                return;
            }

            var screen = _CurrentFrame.Screen;
            if (screen != null)
            {
                _ScreenManager.HideScreen(screen, ShowScreenFlags.LeaveVisibilityOnHide);
            }
        }

        /// <summary>
        /// Destroys the models of frames that have a screen, working on a snapshot of the stack.
        /// The frames and their views stay in place.
        /// </summary>
        internal void DestroyAll()
        {
            foreach (var item in _Screens.ToList())
            {
                if (item.IsInitialized)
                {
                    item.Screen.OnUnsubscribeModelEvents();
                    item.Screen.CallModelOnDestroy();
                    item.Screen.DestroyModel();                    
                }
            }
        }

        /// <summary>
        /// Applied at once when the current frame has a screen; otherwise kept until
        /// ShowCurrentScreen builds it.
        /// </summary>
        internal void OnResult(object resultObject)
        {
            _LastResultObject = resultObject;
            ApplyResultObject();
        }

        internal bool IsInStack(Type type)
        {
            return _Screens.Any(x => x.ViewModelType == type);
        }

        internal List<string> GetSerializedScreenStack()
        {
            // Reverse() yields bottom-to-top order, matching the push order in RestoreScreenStack.
            // A frame whose live screen has no DataContext makes the whole call throw.
            return _Screens.Reverse().Select(x => x.ToSerializable()).Where(x => x != null).Select(x => SerializationHelper.SerializeDataContract(x)).Where(x => !string.IsNullOrEmpty(x)).ToList();
        }

        /// <summary>
        /// The pending result is cleared once the current frame has a screen, even if its
        /// DataContext is not a ViewModelBase and nothing received it.
        /// </summary>
        private void ApplyResultObject()
        {
            if (_LastResultObject == null)
            {
                return;
            }

            if (_CurrentFrame == null || !_CurrentFrame.IsInitialized)
            {
                return;
            }

            if (_CurrentFrame.Screen.DataContext is ViewModelBase viewModel)
            {
                viewModel.OnResult(_LastResultObject);
            }

            _LastResultObject = null;
        }
    }
}
