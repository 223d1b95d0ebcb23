using System.IO;
using Xunit;

namespace MyNote.Tests
{
  // The grid of thumbnails: blocks, new page, delete and reorder.
  public class GrigliaTest
  {
    // J10: blocks of nine back and forth, kept within the first and the last; a tap opens a page.
    [Fact]
    public void BlocchiEApertura()
    {
      using(Form1 f = Blocco.GrigliaDiPagine(10))
      {
        Assert.Equal("1/2", Blocco.Campo<string>(f, "StatoPagine"));
        Blocco.Pulsante(f, 0);
        Assert.Equal("1/2", Blocco.Campo<string>(f, "StatoPagine"));
        Blocco.Pulsante(f, 5);
        Blocco.Pulsante(f, 5);
        Assert.Equal("2/2", Blocco.Campo<string>(f, "StatoPagine"));
        Blocco.Pulsante(f, 0);
        Assert.Equal("1/2", Blocco.Campo<string>(f, "StatoPagine"));
        Blocco.TapPagina(f, 195, 45);
        Assert.False(Blocco.Campo<bool>(f, "GrigliaInVista"));
        Assert.Equal("3/10", Blocco.Campo<string>(f, "StatoPagine"));
      }
    }

    // J11: bottom index 1 in the grid opens a new page at the end.
    [Fact]
    public void NuovaPaginaDallaGriglia()
    {
      using(Form1 f = Blocco.GrigliaDiPagine(2))
      {
        Blocco.Pulsante(f, 1);
        Assert.False(Blocco.Campo<bool>(f, "GrigliaInVista"));
        Assert.Equal("3/3", Blocco.Campo<string>(f, "StatoPagine"));
        Assert.True(File.Exists(Path.Combine(Blocco.Note, "2_thumb.tmp")));
      }
    }

    // J13: a delete renumbers the later pages; deleting the only page makes a new blank one.
    [Fact]
    public void EliminaERinumera()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        Blocco.Pulsante(f, 5);
        Blocco.Pulsante(f, 5);
        Blocco.Tratto(f, 20, 100, 220, 100);
        Blocco.Opzione(f, 0);
        Blocco.Pulsante(f, 3);
        Blocco.TapPagina(f, 45, 45);
        Assert.Equal(new[] { "0.tmp", "0_thumb.tmp", "1.tmp", "1_thumb.tmp" }, NomiInNote());
        Assert.True(Blocco.Segnata("1.tmp"));

        Blocco.TapPagina(f, 45, 45);
        Blocco.TapPagina(f, 45, 45);
        Assert.False(Blocco.Campo<bool>(f, "GrigliaInVista"));
        Assert.Equal("1/1", Blocco.Campo<string>(f, "StatoPagine"));
        Assert.Equal(new[] { "0.tmp", "0_thumb.tmp" }, NomiInNote());
        Assert.False(Blocco.Segnata("0.tmp"));
      }
    }

    // J15: a held thumbnail dragged forward or back moves the page and shifts those between.
    [Fact]
    public void SpostamentoDellePagine()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        Blocco.Tratto(f, 20, 100, 220, 100);
        Blocco.Pulsante(f, 5);
        Blocco.Pulsante(f, 5);
        Blocco.Opzione(f, 0);

        Blocco.Trascina(f, 45, 195);
        Assert.True(Blocco.Segnata("2.tmp"));
        Assert.False(Blocco.Segnata("0.tmp"));
        Blocco.Trascina(f, 195, 120);
        Assert.True(Blocco.Segnata("1.tmp"));
        Assert.False(Blocco.Segnata("2.tmp"));
        Assert.Equal(6, Directory.GetFiles(Blocco.Note).Length);
        // A press on an empty slot starts no drag, as there is no page to carry.
        Blocco.Tocca(f, "MainPicture_MouseDown", 45, 130);
        Assert.False(Blocco.Campo<System.Windows.Forms.Timer>(f, "TimerPerSpostamentoPagine").Enabled);
      }
    }

    static string[] NomiInNote()
    {
      string[] nomi = Directory.GetFiles(Blocco.Note);
      for(int i = 0; i < nomi.Length; i++) nomi[i] = Path.GetFileName(nomi[i]);
      System.Array.Sort(nomi, System.StringComparer.Ordinal);
      return nomi;
    }
  }
}
