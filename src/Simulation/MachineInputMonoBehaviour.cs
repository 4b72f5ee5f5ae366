/*
 * Holds a machine's two fire axis values and its fire and zoom dispatchers, and exposes its root
 * object. At Awake it finds its IMachineControl on itself or a child. MachineInputNode groups this
 * input with the root and owner components.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
    public class MachineInputMonoBehaviour : MonoBehaviour, IMachineInputComponent, IMachineRootComponent
    {
        public IMachineControl machineInput { get; set; }

        private Dispatcher<IMachineInputComponent, int> _firePressed;
        private DispatcherOnChange<IMachineInputComponent, int> _zoomPressed;

        float _fire1;
        float _fire2;

        public float fire1 { get { return _fire1; } set { _fire1 = value; } }

        public float fire2 { get { return _fire2; } set { _fire2 = value; } }

        public Dispatcher<IMachineInputComponent, int> firePressed { get { return _firePressed; } }
        public DispatcherOnChange<IMachineInputComponent, int> zoomPressed { get { return _zoomPressed; } }

        /// <summary>
        /// The root is the GameObject carrying this component.
        /// </summary>
        public  GameObject machineRoot { get { return this.gameObject; } }

        /// <summary>
        /// Both dispatchers are built here around this component, so they are null before Awake.
        /// machineInput is also overwritten here, replacing any value set earlier.
        /// </summary>
        void Awake()
        {
            _firePressed = new Dispatcher<IMachineInputComponent, int>(this);
            _zoomPressed = new DispatcherOnChange<IMachineInputComponent,int>(this);
            machineInput = this.gameObject.GetComponentInChildren<IMachineControl>();
        }
    }

    public sealed class MachineInputNode : NodeWithID
    {
        public IMachineInputComponent machineInput;
        public IMachineRootComponent machineRootObj;
        public IMachineOwnerComponent ownerComponent;
    }
}
