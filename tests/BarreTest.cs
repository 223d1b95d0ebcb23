using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MyNote.Tests
{
  // The top bar and its option strip.
  public class BarreTest
  {
    // A tap at the left shows and hides the option strip; one at the right closes the
    // program, saving the page and the settings.
    [Fact]
    public void BarraSuperioreApreOpzioniEChiude()
    {
      Form1 f = Banco.NuovoForm();
      PictureBox opzioni = Banco.Campo<PictureBox>(f, "TopBar_Option");
      Banco.Tocca(f, "TopBar_MouseDown", 10, 10);
      Assert.True(opzioni.Visible);
      Banco.Tocca(f, "TopBar_MouseDown", 10, 10);
      Assert.False(opzioni.Visible);

      Banco.Tratto(f, 20, 100, 220, 100);
      Banco.Tocca(f, "TopBar_MouseDown", 230, 10);
      Assert.True(f.IsDisposed);
      Assert.True(Banco.Segnata("0.tmp"));
      Assert.True(File.Exists(Path.Combine(Banco.Cartella, "settings.dat")));
    }

    // Cell 2 shows About and a tap on the bottom bar hides it, cell 0 the grid, cell 1 a new
    // page at the end.
    [Fact]
    public void StrisciaDelleOpzioni()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        Panel about = Banco.Campo<Panel>(f, "InfoAbout");
        Banco.Opzione(f, 2);
        Assert.True(about.Visible);
        Banco.Pulsante(f, 5);
        Assert.False(about.Visible);
        Assert.Equal("1/1", Banco.Campo<string>(f, "StatoPagine"));

        Banco.Opzione(f, 0);
        Assert.True(Banco.Campo<bool>(f, "GrigliaInVista"));
        Banco.Opzione(f, 1);
        Assert.False(Banco.Campo<bool>(f, "GrigliaInVista"));
        Assert.Equal("2/2", Banco.Campo<string>(f, "StatoPagine"));
      }
    }
  }
}
