using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MyNote;
using Xunit;

// Every test shares Note/ and settings.dat beside MyNote.exe, so none runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyNote.Tests
{
  // Starts Form1 as Program.Main does, on an emptied Note/ folder, and calls its handlers as its
  // controls do.
  static class Blocco
  {
    const BindingFlags Privati = BindingFlags.NonPublic | BindingFlags.Instance;

    public static string Cartella = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
    public static string Note = Path.Combine(Cartella, "Note");

    public static void Svuota()
    {
      if(Directory.Exists(Note)) Directory.Delete(Note, true);
      File.Delete(Path.Combine(Cartella, "settings.dat"));
    }

    public static Form1 NuovoForm()
    {
      Svuota();
      return new Form1();
    }

    public static T Campo<T>(Form1 f, string nome)
    {
      return (T)typeof(Form1).GetField(nome, Privati).GetValue(f);
    }

    public static void Chiama(Form1 f, string nome, params object[] argomenti)
    {
      typeof(Form1).GetMethod(nome, Privati).Invoke(f, argomenti);
    }

    // A mouse event with the left button down, at a point in the control's own pixels.
    public static void Tocca(Form1 f, string gestore, int x, int y)
    {
      Chiama(f, gestore, null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
    }
  }
}
