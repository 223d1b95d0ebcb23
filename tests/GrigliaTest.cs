using System.IO;
using Xunit;

namespace MyNote.Tests
{
  // The grid of thumbnails: blocks, new page, delete and reorder.
  public class GrigliaTest
  {
    // Blocks of nine back and forth, kept within the first and the last; a tap opens a page.
    [Fact]
    public void BlocchiEApertura()
    {
      using(Form1 f = Banco.GrigliaDiPagine(10))
      {
        Assert.Equal("1/2", Banco.Campo<string>(f, "StatoPagine"));
        Banco.Pulsante(f, 0);
        Assert.Equal("1/2", Banco.Campo<string>(f, "StatoPagine"));
        Banco.Pulsante(f, 5);
        Banco.Pulsante(f, 5);
        Assert.Equal("2/2", Banco.Campo<string>(f, "StatoPagine"));
        Banco.Pulsante(f, 0);
        Assert.Equal("1/2", Banco.Campo<string>(f, "StatoPagine"));
        Banco.TapPagina(f, 195, 45);
        Assert.False(Banco.Campo<bool>(f, "GrigliaInVista"));
        Assert.Equal("3/10", Banco.Campo<string>(f, "StatoPagine"));
      }
    }

    // Bottom index 1 in the grid opens a new page at the end.
    [Fact]
    public void NuovaPaginaDallaGriglia()
    {
      using(Form1 f = Banco.GrigliaDiPagine(2))
      {
        Banco.Pulsante(f, 1);
        Assert.False(Banco.Campo<bool>(f, "GrigliaInVista"));
        Assert.Equal("3/3", Banco.Campo<string>(f, "StatoPagine"));
        Assert.True(File.Exists(Path.Combine(Banco.Note, "2_thumb.tmp")));
      }
    }

    // A delete renumbers the later pages; deleting the only page makes a new blank one.
    [Fact]
    public void EliminaERinumera()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        Banco.Pulsante(f, 5);
        Banco.Pulsante(f, 5);
        Banco.Tratto(f, 20, 100, 220, 100);
        Banco.Opzione(f, 0);
        Banco.Pulsante(f, 3);
        Banco.TapPagina(f, 45, 45);
        Assert.Equal(new[] { "0.tmp", "0_thumb.tmp", "1.tmp", "1_thumb.tmp" }, NomiInNote());
        Assert.True(Banco.Segnata("1.tmp"));

        Banco.TapPagina(f, 45, 45);
        Banco.TapPagina(f, 45, 45);
        Assert.False(Banco.Campo<bool>(f, "GrigliaInVista"));
        Assert.Equal("1/1", Banco.Campo<string>(f, "StatoPagine"));
        Assert.Equal(new[] { "0.tmp", "0_thumb.tmp" }, NomiInNote());
        Assert.False(Banco.Segnata("0.tmp"));
      }
    }

    // A held thumbnail dragged forward or back moves the page and shifts those between.
    [Fact]
    public void SpostamentoDellePagine()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        Banco.Tratto(f, 20, 100, 220, 100);
        Banco.Pulsante(f, 5);
        Banco.Pulsante(f, 5);
        Banco.Opzione(f, 0);

        Banco.Trascina(f, 45, 195);
        Assert.True(Banco.Segnata("2.tmp"));
        Assert.False(Banco.Segnata("0.tmp"));
        Banco.Trascina(f, 195, 120);
        Assert.True(Banco.Segnata("1.tmp"));
        Assert.False(Banco.Segnata("2.tmp"));
        Assert.Equal(6, Directory.GetFiles(Banco.Note).Length);
        // A press on an empty slot starts no drag, as there is no page to carry.
        Banco.Tocca(f, "MainPicture_MouseDown", 45, 130);
        Assert.False(Banco.Campo<System.Windows.Forms.Timer>(f, "TimerPerSpostamentoPagine").Enabled);
      }
    }

    static string[] NomiInNote()
    {
      string[] nomi = Directory.GetFiles(Banco.Note);
      for(int i = 0; i < nomi.Length; i++) nomi[i] = Path.GetFileName(nomi[i]);
      System.Array.Sort(nomi, System.StringComparer.Ordinal);
      return nomi;
    }
  }
}
