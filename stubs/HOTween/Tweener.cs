// Stand-in for HOTween's Tweener: drives named fields or properties of a target (found by reflection) from their values at its start to the end values, along its ease.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener : ABSTweenComponent
    {
        private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly object _target;
        private readonly float _duration;
        private readonly EaseType _ease;
        private readonly List<PropertyTween> _properties = new List<PropertyTween>();

        internal Tweener(object target, float duration, TweenParms parms)
        {
            _target = target;
            _duration = duration < 0f ? 0f : duration;
            _ease = parms.EaseType;
            foreach (KeyValuePair<string, object> property in parms.Properties)
            {
                _properties.Add(new PropertyTween(target.GetType(), property.Key, property.Value));
            }
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        protected override void Startup()
        {
            foreach (PropertyTween property in _properties)
            {
                property.Start = property.Read(_target);
            }
        }

        protected override void ApplyAt(float position)
        {
            if (_target is UnityEngine.Object engineObject && engineObject == null)
            {
                return;
            }
            float t = _duration <= 0f ? 1f : position / _duration;
            float eased = Easing.Apply(_ease, t);
            foreach (PropertyTween property in _properties)
            {
                property.Write(_target, Interpolate(property.Start, property.End, eased));
            }
        }

        private static object Interpolate(object from, object to, float t)
        {
            if (from is float fromFloat)
            {
                return fromFloat + ((float)to - fromFloat) * t;
            }
            if (from is Color fromColor)
            {
                Color toColor = (Color)to;
                return new Color(
                    fromColor.r + (toColor.r - fromColor.r) * t,
                    fromColor.g + (toColor.g - fromColor.g) * t,
                    fromColor.b + (toColor.b - fromColor.b) * t,
                    fromColor.a + (toColor.a - fromColor.a) * t);
            }
            if (from is Vector3 fromVector3)
            {
                return fromVector3 + ((Vector3)to - fromVector3) * t;
            }
            return t < 1f ? from : to;
        }

        private sealed class PropertyTween
        {
            private readonly PropertyInfo _property;
            private readonly FieldInfo _field;

            internal PropertyTween(Type targetType, string name, object end)
            {
                _property = targetType.GetProperty(name, MemberFlags);
                if (_property == null)
                {
                    _field = targetType.GetField(name, MemberFlags);
                }
                if (_property == null && _field == null)
                {
                    throw new ArgumentException("HOTween: " + targetType.Name + " has no field or property named " + name);
                }
                Type valueType = _property != null ? _property.PropertyType : _field.FieldType;
                End = end is IConvertible && valueType.IsPrimitive ? Convert.ChangeType(end, valueType) : end;
            }

            internal object Start { get; set; }

            internal object End { get; }

            internal object Read(object target)
            {
                return _property != null ? _property.GetValue(target) : _field.GetValue(target);
            }

            internal void Write(object target, object value)
            {
                if (_property != null)
                {
                    _property.SetValue(target, value);
                }
                else
                {
                    _field.SetValue(target, value);
                }
            }
        }
    }
}
