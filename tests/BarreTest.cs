using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MyNote.Tests
{
  // The top bar and its option strip.
  public class BarreTest
  {
    // J8: a tap at the left shows and hides the option strip; one at the right closes the
    // program, saving the page and the settings.
    [Fact]
    public void BarraSuperioreApreOpzioniEChiude()
    {
      Form1 f = Blocco.NuovoForm();
      PictureBox opzioni = Blocco.Campo<PictureBox>(f, "TopBar_Option");
      Blocco.Tocca(f, "TopBar_MouseDown", 10, 10);
      Assert.True(opzioni.Visible);
      Blocco.Tocca(f, "TopBar_MouseDown", 10, 10);
      Assert.False(opzioni.Visible);

      Blocco.Tratto(f, 20, 100, 220, 100);
      Blocco.Tocca(f, "TopBar_MouseDown", 230, 10);
      Assert.True(f.IsDisposed);
      Assert.True(Blocco.Segnata("0.tmp"));
      Assert.True(File.Exists(Path.Combine(Blocco.Cartella, "settings.dat")));
    }

    // J9: cell 2 shows About and a tap on the bottom bar hides it, cell 0 the grid, cell 1 a new
    // page at the end.
    [Fact]
    public void StrisciaDelleOpzioni()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        Panel about = Blocco.Campo<Panel>(f, "InfoAbout");
        Blocco.Opzione(f, 2);
        Assert.True(about.Visible);
        Blocco.Pulsante(f, 5);
        Assert.False(about.Visible);
        Assert.Equal("1/1", Blocco.Campo<string>(f, "StatoPagine"));

        Blocco.Opzione(f, 0);
        Assert.True(Blocco.Campo<bool>(f, "GrigliaInVista"));
        Blocco.Opzione(f, 1);
        Assert.False(Blocco.Campo<bool>(f, "GrigliaInVista"));
        Assert.Equal("2/2", Blocco.Campo<string>(f, "StatoPagine"));
      }
    }
  }
}
