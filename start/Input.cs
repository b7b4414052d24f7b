using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// One typed line is the call that a tapped control makes through its inspector-wired event, and
    /// reaches only what a tap or the editor reaches (public members, [SerializeField] fields and
    /// [ContextMenu] methods):
    /// <c>&lt;object path&gt; &lt;Component&gt;.&lt;Method&gt; [arguments]</c> calls the method and shows what it
    /// gives back (an argument <c>@&lt;object path&gt;</c> passes that object's component of the
    /// parameter's type, <c>(x, y, z)</c> a position);
    /// <c>&lt;object path&gt; &lt;Component&gt;.&lt;member&gt;=&lt;value&gt;</c> sets a control's state, and the
    /// member alone shows its value;
    /// <c>wait &lt;seconds&gt;</c> lets game time pass.
    /// </summary>
    public static class Input
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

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
            GameObject target = Find(words[0]);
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
                else Call(component, words[0] + " " + componentName, rest);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException || ex is IndexOutOfRangeException)
            {
                Debug.Log($"[Input] -> Not understood: {line}");
            }
            return true;
        }

        /// <summary>
        /// The active object of the path; a path ending in "[n]" is the n-th (from 1) of the active
        /// objects of that path, among its siblings in their order, or among the roots as they were made.
        /// </summary>
        static GameObject Find(string path)
        {
            int open = path.LastIndexOf('[');
            if (!path.EndsWith("]") || open < 0) return GameObject.Find(path);
            string name = path.Substring(0, open);
            int n = int.Parse(path.Substring(open + 1, path.Length - open - 2), CultureInfo.InvariantCulture);
            GameObject first = GameObject.Find(name);
            var all = first == null ? new GameObject[0] : first.transform.parent == null
                ? Engine.Objects.Where(go => go.transform.parent == null)
                : first.transform.parent.Cast<Transform>().Select(t => t.gameObject);
            return all.Where(go => go.activeInHierarchy && go.name == first.name).Skip(n - 1).FirstOrDefault();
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
            string path = assignment.Substring(0, eq).Trim(), text = assignment.Substring(eq + 1).Trim();
            object owner = Owner(component, path) ?? component;
            string member = path.Split('.').Last();
            PropertyInfo property = owner.GetType().GetProperty(member, Members);
            if (property?.GetSetMethod() != null)
            {
                property.SetValue(owner, Convert(text, property.PropertyType));
                return;
            }
            FieldInfo field = owner.GetType().GetField(member, Members);
            if (field == null || !field.IsPublic && !field.IsDefined(typeof(SerializeField)))
            {
                Debug.Log($"[Input] -> {component.GetType().Name} has no {member} that a tap or the editor sets");
                return;
            }
            field.SetValue(owner, Convert(text, field.FieldType));
        }

        /// <summary>
        /// Calls the method, each word of the argument a parameter (a method of one parameter takes
        /// the whole text), and shows what it gives back; a field or property named alone shows its value
        /// (a member of a member after a dot).
        /// </summary>
        static void Call(Component component, string target, string call)
        {
            string[] parts = call.Split(new[] { ' ' }, 2);
            string name = parts[0];
            string argument = parts.Length > 1 ? parts[1].Trim() : null;
            object owner = Owner(component, name);
            MemberInfo value = owner?.GetType().GetMember(name.Split('.').Last(), Members).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
            if (argument == null && value != null)
            {
                Debug.Log($"[Input] -> {target}.{name} = {Read(owner, value)}");
                return;
            }
            string[] arguments = argument == null ? new string[0] : argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            MethodInfo method = Find(component, name, arguments);
            if (method == null && arguments.Length > 1) method = Find(component, name, arguments = new[] { argument });
            if (method == null)
            {
                Debug.Log($"[Input] -> {component.GetType().Name} has no {name} for {argument ?? "no argument"}");
                return;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = parameters.Select((p, i) => i < arguments.Length ? Convert(arguments[i], p.ParameterType) : p.DefaultValue).ToArray();
            object result = method.Invoke(component, values);
            if (result is IEnumerator routine && component is MonoBehaviour behaviour) behaviour.StartCoroutine(routine);
            else if (method.ReturnType != typeof(void)) Debug.Log($"[Input] -> {target}.{call} = {result}");
        }

        static object Read(object owner, MemberInfo member) => member is FieldInfo f ? f.GetValue(owner) : ((PropertyInfo)member).GetValue(owner);

        /// <summary>The object that holds the last member of a dotted path ("Hunger.CurrentValue"), or null.</summary>
        static object Owner(object component, string path)
        {
            foreach (string name in path.Split('.').SkipLast(1))
            {
                MemberInfo member = component?.GetType().GetMember(name, Members).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
                component = member == null ? null : Read(component, member);
            }
            return component;
        }

        static MethodInfo Find(Component component, string name, string[] arguments)
        {
            return component.GetType().GetMethods(Members)
                .Where(m => m.Name == name && (m.IsPublic || m.IsDefined(typeof(ContextMenu))))
                .Where(m => m.GetParameters().Length >= arguments.Length && m.GetParameters().Skip(arguments.Length).All(p => p.IsOptional))
                .OrderBy(m => m.GetParameters().Length)
                .FirstOrDefault(m => arguments.Select((a, i) => CanConvert(a, m.GetParameters()[i].ParameterType)).All(ok => ok));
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
                GameObject go = Find(text.Substring(1));
                if (go == null || type == typeof(GameObject)) return go;
                return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : throw new FormatException(text);
            }
            if (type == typeof(string)) return text;
            if (type == typeof(Vector3))
            {
                float[] v = text.Trim('(', ')').Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                return new Vector3(v[0], v[1], v[2]);
            }
            if (type.IsEnum) return Enum.Parse(type, text, true);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
