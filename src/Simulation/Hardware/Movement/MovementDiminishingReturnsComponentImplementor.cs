using UnityEngine;

namespace Simulation.Hardware.Movement
{
    internal sealed class MovementDiminishingReturnsComponentImplementor : MonoBehaviour, IMovementDiminishingReturnsValueComponent, IMovementDiminishingReturnsParamatersComponent
    {
        public SerializableDiminishingReturnsParams[] diminishingReturns = new SerializableDiminishingReturnsParams[0];

        private float[] _values;
        private DiminishingReturnsParameters[] _parameters;
        private Dispatcher<IMovementDiminishingReturnsValueComponent, DiminishingReturnsValueInfo> _updateDiminishingReturnsValue;

        public float[] diminishingReturnsValue { get { return _values; } }

        public Dispatcher<IMovementDiminishingReturnsValueComponent, DiminishingReturnsValueInfo> updateDiminishingReturnsValue { get { return _updateDiminishingReturnsValue; } }

        public DiminishingReturnsParameters[] parameters { get { return _parameters; } }

        private void Awake()
        {
            _values = new float[diminishingReturns.Length];
            _parameters = new DiminishingReturnsParameters[diminishingReturns.Length];
            for (int i = 0; i < diminishingReturns.Length; i++)
            {
                _values[i] = 1f;
                _parameters[i].numValidItems = diminishingReturns[i].numValidItems;
                _parameters[i].numItemsMinScale = diminishingReturns[i].numItemsMinScale;
                _parameters[i].diminishingReturnsStart = diminishingReturns[i].diminishingReturnsStart;
                _parameters[i].diminishingReturnsScale = diminishingReturns[i].diminishingReturnsScale;
            }
            _updateDiminishingReturnsValue = new Dispatcher<IMovementDiminishingReturnsValueComponent, DiminishingReturnsValueInfo>(this);
            _updateDiminishingReturnsValue.subscribers += OnUpdateDiminishingReturnsValue;
        }

        private void OnUpdateDiminishingReturnsValue(IMovementDiminishingReturnsValueComponent sender, DiminishingReturnsValueInfo info)
        {
            DiminishingReturnsParameters parameter = _parameters[info.valueIndex];
            DiminishingReturnsScalar scalar = new DiminishingReturnsScalar();
            scalar.numValidItems = parameter.numValidItems;
            scalar.numItemsMinScale = parameter.numItemsMinScale;
            scalar.diminishingReturnsStart = parameter.diminishingReturnsStart;
            scalar.diminishingReturnsScale = parameter.diminishingReturnsScale;
            _values[info.valueIndex] = scalar.CalculateDiminishingReturnsScale(info.numItems);
        }
    }
}
