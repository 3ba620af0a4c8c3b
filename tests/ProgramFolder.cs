using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The program keeps one set of files beside LorvoTix.exe and its stores as singletons, so the
// tests share them and run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorvoTix.Tests
{
    /// <summary>
    /// The folder of the program under test.
    /// </summary>
    public static class ProgramFolder
    {
        public static readonly string Location = Path.GetDirectoryName(new Uri(typeof(Data_Collector.cBarcodeData).Assembly.GetName().CodeBase).LocalPath);

        public static string Combine(params string[] parts)
        {
            return Path.Combine(new[] { Location }.Concat(parts).ToArray());
        }
    }

    /// <summary>
    /// Starts the program's folder once a run, before any test, with the default preferences and
    /// no collected data.
    /// </summary>
    public class FreshProgramFolder
    {
        public FreshProgramFolder()
        {
            foreach (string folder in new[] { "Data", "Outbox", "Temp", "Error Log" })
            {
                if (Directory.Exists(ProgramFolder.Combine(folder)))
                {
                    Directory.Delete(ProgramFolder.Combine(folder), true);
                }
            }
            File.Delete(ProgramFolder.Combine("Contacts.xml"));
            // Written before anything reads the preferences, so none is missing at start.
            Preference_Handler.DefaultPreferenceWriter.WriteFile();
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<FreshProgramFolder>
    {
    }

    /// <summary>
    /// Answers the message boxes the program shows while it lives, with the given answers in turn
    /// and then OK, and keeps their texts.
    /// </summary>
    public sealed class MessageBoxes : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        private readonly Queue<DialogResult> answers;
        private readonly Timer timer = new Timer();

        public MessageBoxes(params DialogResult[] answers)
        {
            this.answers = new Queue<DialogResult>(answers);
            timer.Interval = 50;
            timer.Tick += delegate { Answer(); };
            timer.Start();
        }

        private void Answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                {
                    Texts.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                    form.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                }
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// Drives the program's screens as a user does: fields and handlers are reached by name.
    /// </summary>
    public static class Ui
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Clicks a button or a menu item of the screen.
        /// </summary>
        public static void Click(object owner, string name)
        {
            object control = Field<object>(owner, name);
            if (control is MenuItem)
            {
                ((MenuItem)control).PerformClick();
            }
            else
            {
                ((Button)control).PerformClick();
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Acts on the first form of type T that the program shows (a dialog, say) once it is up.
        /// </summary>
        public static IDisposable OnDialog<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog != null)
                {
                    timer.Stop();
                    act(dialog);
                }
            };
            timer.Start();
            return timer;
        }

        public static void Show(Form form)
        {
            form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Makes a data preference with these custom fields current, as the preference screens do.
        /// </summary>
        public static Preference_Handler.DataPreference UseDataPreference(string name, params string[] customFields)
        {
            Preference_Handler.DataPreference preference = new Preference_Handler.DataPreference(name);
            preference.DataPreferenceTable[Preference_Handler.DataPreference.MAX_BARCODE] = "0";
            preference.DataPreferenceTable[Preference_Handler.DataPreference.MAX_IMAGE] = "0";
            preference.DataPreferenceTable[Preference_Handler.DataPreference.MAX_SIGNATURE] = "0";
            preference.DataPreferenceTable[Preference_Handler.DataPreference.ALLOW_DUPLICATES] = "true";
            preference.MetaDataList.AddRange(customFields);
            Preference_Handler.PreferenceHandler.Instance.UpdateDataPreference(preference);
            Preference_Handler.PreferenceHandler.Instance.SetCurrentDataPreference(name);
            return preference;
        }
    }
}
