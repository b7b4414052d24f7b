using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// One typed line is the call that a tapped control makes through its inspector-wired event:
    /// <c>&lt;object path&gt; &lt;Component&gt;.&lt;Method&gt; [argument]</c> calls the method (an argument
    /// <c>@&lt;object path&gt;</c> passes that object's component of the parameter's type);
    /// <c>&lt;object path&gt; &lt;Component&gt;.&lt;member&gt;=&lt;value&gt;</c> sets a control's state;
    /// <c>wait &lt;seconds&gt;</c> lets game time pass.
    /// </summary>
    public static class Input
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

        /// <summary>Plays one line; false when it was a wait, which runs its own frames.</summary>
        public static bool Play(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words[0] == "wait")
            {
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return false;
            }
            if (words.Length < 2 || !words[1].Contains('.'))
            {
                Debug.Log($"[Input] -> Not understood: {line}");
                return true;
            }
            GameObject target = GameObject.Find(words[0]);
            if (target == null)
            {
                Debug.Log($"[Input] -> No active object {words[0]}");
                return true;
            }
            string call = words[1];
            int dot = call.IndexOf('.');
            string componentName = call.Substring(0, dot);
            Component component = target.GetComponents<Component>().FirstOrDefault(c => IsNamed(c.GetType(), componentName));
            if (component == null)
            {
                Debug.Log($"[Input] -> {words[0]} has no {componentName}");
                return true;
            }
            string rest = call.Substring(dot + 1);
            try
            {
                if (rest.Contains('=') && (rest.IndexOf(' ') < 0 || rest.IndexOf('=') < rest.IndexOf(' '))) Set(component, rest);
                else Call(component, rest);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
            return true;
        }

        static bool IsNamed(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.Name == name || t.Name.StartsWith(name + "`")) return true;
            }
            return false;
        }

        static void Set(Component component, string assignment)
        {
            int eq = assignment.IndexOf('=');
            string member = assignment.Substring(0, eq).Trim(), text = assignment.Substring(eq + 1).Trim();
            PropertyInfo property = component.GetType().GetProperty(member, Members);
            if (property != null)
            {
                property.SetValue(component, Convert(text, property.PropertyType));
                return;
            }
            FieldInfo field = component.GetType().GetField(member, Members);
            if (field == null)
            {
                Debug.Log($"[Input] -> {component.GetType().Name} has no {member}");
                return;
            }
            field.SetValue(component, Convert(text, field.FieldType));
        }

        static void Call(Component component, string call)
        {
            string[] parts = call.Split(new[] { ' ' }, 2);
            string name = parts[0];
            string argument = parts.Length > 1 ? parts[1].Trim() : null;
            int count = argument == null ? 0 : 1;
            MethodInfo method = component.GetType().GetMethods(Members)
                .Where(m => m.Name == name)
                .Where(m => m.GetParameters().Length >= count && m.GetParameters().Skip(count).All(p => p.IsOptional))
                .OrderBy(m => m.GetParameters().Length)
                .FirstOrDefault(m => count == 0 || CanConvert(argument, m.GetParameters()[0].ParameterType));
            if (method == null)
            {
                Debug.Log($"[Input] -> {component.GetType().Name} has no {name} for {argument ?? "no argument"}");
                return;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = parameters.Select((p, i) => i < count ? Convert(argument, p.ParameterType) : p.DefaultValue).ToArray();
            object result = method.Invoke(component, values);
            if (result is IEnumerator routine && component is MonoBehaviour behaviour) behaviour.StartCoroutine(routine);
        }

        static bool CanConvert(string text, Type type)
        {
            try
            {
                return Convert(text, type) != null || !type.IsValueType;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static object Convert(string text, Type type)
        {
            if (text.StartsWith("@"))
            {
                GameObject go = GameObject.Find(text.Substring(1));
                if (go == null || type == typeof(GameObject)) return go;
                return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : throw new FormatException(text);
            }
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
