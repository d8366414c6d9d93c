using System;
using System.IO;

using EnvDTE;
using EnvDTE80;

using AxaptaObjectWrapper;
using VisualStudio;

namespace WizardHost
{
    /// <summary>
    /// Does the host's part and no more: makes the Visual Studio stand-in for a project in the
    /// current directory, runs the wizard as Visual Studio would, and prints what it was asked to
    /// do.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            DTE2 clsDTE = VisualStudioHost.Create(Path.Combine(Environment.CurrentDirectory, "WizardProject.csproj"));
            object[] arContextParams = new object[0];
            object[] arCustomParams = new object[0];
            wizardResult tResult = wizardResult.wizardResultFailure;

            new WizardClass().Execute(clsDTE, IntPtr.Zero, ref arContextParams, ref arCustomParams, ref tResult);

            Console.WriteLine(tResult);
            foreach (string strItem in VisualStudioHost.For(clsDTE).AddedItems)
            {
                Console.WriteLine("Added to project: " + strItem);
            }
            foreach (string strCommand in VisualStudioHost.For(clsDTE).Commands)
            {
                Console.WriteLine("Command run: " + strCommand);
            }
        }
    }
}
