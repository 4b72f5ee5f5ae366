internal sealed partial class MachineSpawner3
{
    private sealed partial class VisibilityScriptsEnumerator
    {
        public bool MoveNext()
        {
            switch (state)
            {
                case 0:
                    machineEnumerator = machineList.GetEnumerator();
                    state = 1;
                    break;
                case 1:
                    break;
                default:
                    return false;
            }
            while (machineEnumerator.MoveNext())
            {
                machineRig = machineEnumerator.Current;
                if (machineRig == null || machineRig.primaryRigidbody == null)
                {
                    continue;
                }
                optimizationsToggle = AddOptimizationsComponent();
                scriptsToggle = AddScriptsComponent();
                scriptsSettings = machineRig.primaryRigidbody.GetComponentInChildren<ScriptsOnVisibilitySettings>();
                scriptsToggle.SetSettings(scriptsSettings);
                current = null;
                return true;
            }
            machineEnumerator.Dispose();
            state = -1;
            return false;
        }
    }
}
