/*
 * The entry object that Config.esriaddinx names. The host creates it when it loads the add-in and
 * hands it the host application (the hook); the button and the desktop helpers read that hook back
 * through GetHook, typed as they need it.
 */
namespace ESRI.ArcGIS.MapCenter.Internal
{
    public sealed class AddInStartupObject : ESRI.ArcGIS.Desktop.AddIns.AddInEntryPoint
    {
        private static AddInStartupObject _addIn;

        public AddInStartupObject()
        {
            _addIn = this;
        }

        /// <summary>
        /// Returns the host application as T, or null before the host has created the entry object
        /// or when the hook is not a T.
        /// </summary>
        internal static T GetHook<T>() where T : class
        {
            if (_addIn == null)
            {
                return null;
            }
            return _addIn.Hook as T;
        }
    }
}
