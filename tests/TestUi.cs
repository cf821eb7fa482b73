using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Helpers the test classes share: a context on a temp folder, a view on a shown form, the message
/// pump, and reach into the private fields, protected handlers and child controls of the program's forms.
/// </summary>
public static class TestUi
{
    /// <summary>A context initialised on a new empty folder, as the program starts one.</summary>
    public static ColorContext NewContext()
    {
        ColorContext context = new ColorContext();
        Assert.True(context.InitializeFolder(TestFolder.Create()));
        return context;
    }

    /// <summary>The view as MainForm shows it: context handed over, populated, on a shown 521x350 form.</summary>
    public static Form ShowView(PickerControlBase view, ColorContext context)
    {
        Form form = new Form();
        form.ClientSize = new Size(521, 350);
        form.Show();
        view.SetColorMaker(context);
        view.Bounds = form.ClientRectangle;
        view.Dock = DockStyle.Fill;
        view.Populate();
        form.Controls.Add(view);
        Pump();
        return form;
    }

    /// <summary>Runs the message loop a little, so the debounced repaints and layouts happen.</summary>
    public static void Pump()
    {
        for (int i = 0; i < 10; i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    /// <summary>The value of the instance field name, declared on the owner's type or a base type.</summary>
    public static T Field<T>(object owner, string name)
    {
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null)
            {
                return (T)field.GetValue(owner);
            }
        }
        throw new MissingFieldException(owner.GetType().Name, name);
    }

    /// <summary>
    /// Calls the instance method name whose parameters take the arguments' types (a ref parameter takes
    /// its element type), such as a protected OnMouseDown or ProcessCmdKey, and returns its result.
    /// </summary>
    public static object Call(object owner, string name, params object[] arguments)
    {
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments.Length
                    && m.GetParameters().Select(p => p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType)
                        .SequenceEqual(arguments.Select(a => a.GetType())));
            if (method != null)
            {
                return method.Invoke(owner, arguments);
            }
        }
        throw new MissingMethodException(owner.GetType().Name, name);
    }

    /// <summary>The first control of type T under parent, depth first, or null.</summary>
    public static T Find<T>(Control parent) where T : Control
    {
        return Descendants(parent).OfType<T>().FirstOrDefault();
    }

    /// <summary>Every control under parent, depth first.</summary>
    public static IEnumerable<Control> Descendants(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            yield return child;
            foreach (Control grandChild in Descendants(child))
            {
                yield return grandChild;
            }
        }
    }
}
