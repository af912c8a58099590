namespace TeldaRia
{
    public partial class WinRTBLE
    {
        // Every scan starts from empty lists (StartBLEWatcher → StopBLEWatcher → ClearList).
        private void ClearList()
        {
            DeviceAddressesList.Clear();
            DeviceInstanceList.Clear();
        }
    }
}
