// Stand-in for Soap (Obvious.Soap, scriptable-object variables): a value shared through an asset, with a change event.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Obvious.Soap
{
    public abstract class ScriptableVariable<T> : ScriptableObject
    {
        [SerializeField] protected T _value;

        /// <summary>Raised with the new value each time Value changes (setting the same value raises nothing).</summary>
        public event Action<T> OnValueChanged;

        public T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value)) return;
                _value = value;
                OnValueChanged?.Invoke(value);
            }
        }

        public static implicit operator T(ScriptableVariable<T> variable) => variable.Value;
    }

    public class BoolVariable : ScriptableVariable<bool> { }
    public class FloatVariable : ScriptableVariable<float> { }
    public class IntVariable : ScriptableVariable<int> { }
    public class Vector2Variable : ScriptableVariable<Vector2> { }
    public class Vector3Variable : ScriptableVariable<Vector3> { }
    public class Vector2IntVariable : ScriptableVariable<Vector2Int> { }
}
