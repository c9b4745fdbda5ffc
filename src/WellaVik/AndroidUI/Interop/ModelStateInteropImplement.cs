/*
 * Stores view-model state in an Android Bundle as serialized strings keyed by the state type's
 * full name, and reads it back by the same key. A missing bundle, a null state or an empty
 * serialization turns either call into a no-op or a default result.
 */
using Android.OS;
using WellaVik.Common.Helpers;
using WellaVik.UiController.Interfaces;

namespace WellaVik.AndroidUI.Interop
{
    internal class ModelStateInteropImplement : IModelStateInterop
    {
        private Bundle _Bundle;

        public ModelStateInteropImplement(Bundle bundle)
        {
            _Bundle = bundle;
        }

        public void SaveState(object state)
        {
            if (_Bundle == null)
                return;

            if (state == null)
                return;

            // The key comes from the runtime type, so a later read must request exactly that type;
            // a base type or interface finds nothing.
            var key = state.GetType().FullName;
            var serializedState = SerializationHelper.SerializeDataContract(state);
            if (string.IsNullOrEmpty(serializedState))
                return;

            _Bundle.PutString(key: key, value: serializedState);
        }

        public TState ReadSavedState<TState>()
        {
            if (_Bundle == null)
                return default;

            var key = typeof (TState).FullName;
            var serializedState = _Bundle.GetString(key: key);

            if (string.IsNullOrEmpty(serializedState))
                return default;

            return SerializationHelper.DeserializeDataContract<TState>(serializedState);
        }
    }
}
