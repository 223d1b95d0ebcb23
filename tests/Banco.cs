using System;
using System.Drawing;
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
  static class Banco
  {
    const BindingFlags Privati = BindingFlags.NonPublic | BindingFlags.Instance;

    public static string Cartella = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
    public static string Note = Path.Combine(Cartella, "Note");

    public static void Svuota()
    {
      if(Directory.Exists(Note)) Directory.Delete(Note, true);
      File.Delete(Path.Combine(Cartella, "settings.dat"));
    }

    // Shown as Application.Run shows it, so that its controls' Visible tells what is on screen.
    public static Form1 NuovoForm()
    {
      Svuota();
      Form1 f = new Form1();
      f.Show();
      return f;
    }

    public static T Campo<T>(Form1 f, string nome)
    {
      return (T)typeof(Form1).GetField(nome, Privati).GetValue(f);
    }

    public static void Chiama(Form1 f, string nome, params object[] argomenti)
    {
      typeof(Form1).GetMethod(nome, Privati).Invoke(f, argomenti);
    }

    // A mouse event, with the left button down unless told otherwise, at a point in the control's
    // own pixels.
    public static void Tocca(Form1 f, string gestore, int x, int y, MouseButtons tasto = MouseButtons.Left)
    {
      Chiama(f, gestore, null, new MouseEventArgs(tasto, 1, x, y, 0));
    }

    // A tap on a grid cell or on the page: down and up at the same point.
    public static void TapPagina(Form1 f, int x, int y)
    {
      Tocca(f, "MainPicture_MouseDown", x, y);
      Tocca(f, "MainPicture_MouseUp", x, y);
    }

    // A press at one point, a drag and a release at another, as one stroke on the page.
    public static void Tratto(Form1 f, int x1, int y1, int x2, int y2)
    {
      Tocca(f, "MainPicture_MouseDown", x1, y1);
      Tocca(f, "MainPicture_MouseMove", x2, y2);
      Tocca(f, "MainPicture_MouseUp", x2, y2);
    }

    // A thumbnail of the first row held until the timer fires, dragged and dropped.
    public static void Trascina(Form1 f, int daX, int aX)
    {
      Tocca(f, "MainPicture_MouseDown", daX, 45);
      Chiama(f, "TimerPerSpostamentoPagine_Tick", null, EventArgs.Empty);
      Tocca(f, "MainPicture_MouseMove", aX, 45);
      Tocca(f, "MainPicture_MouseUp", aX, 45);
    }

    // Bottom bar button 0 to 5.
    public static void Pulsante(Form1 f, int indice)
    {
      Tocca(f, "BottomBar_MouseDown", indice * 40 + 20, 17);
    }

    // The option strip's cell 0 (grid), 1 (new page) or 2 (About).
    public static void Opzione(Form1 f, int cella)
    {
      Tocca(f, "TopBar_MouseDown", 10, 10);
      Tocca(f, "TopBar_Option_MouseDown", cella * 80 + 40, 17);
    }

    // A new start with this many pages, the grid shown.
    public static Form1 GrigliaDiPagine(int pagine)
    {
      Form1 f = NuovoForm();
      for(int i = 1; i < pagine; i++) Pulsante(f, 5);
      Opzione(f, 0);
      return f;
    }

    // Whether a saved page holds the black stroke the tests draw across y = 100.
    public static bool Segnata(string pagina)
    {
      using(Bitmap immagine = new Bitmap(Path.Combine(Note, pagina)))
        return immagine.GetPixel(120, 100).ToArgb() == Color.Black.ToArgb();
    }

    public static Color Pixel(Form1 f, int x, int y)
    {
      return ((Bitmap)Campo<PictureBox>(f, "MainPicture").Image).GetPixel(x, y);
    }

    public static readonly Color Sfondo = Color.FromArgb(255, 230, 173);
  }
}
