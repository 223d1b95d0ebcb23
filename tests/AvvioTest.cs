using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MyNote.Tests
{
  public class AvvioTest
  {
    // J1: an empty Note/ gives a blank first page; saved pages give the grid.
    [Fact]
    public void PrimoAvvioCreaLaPaginaPoiMostraLaGriglia()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        Assert.True(File.Exists(Path.Combine(Blocco.Note, "0.tmp")));
        Assert.True(File.Exists(Path.Combine(Blocco.Note, "0_thumb.tmp")));
        Assert.False(Blocco.Campo<bool>(f, "GrigliaInVista"));
        Assert.Equal("1/1", Blocco.Campo<string>(f, "StatoPagine"));
      }

      using(Form1 f = new Form1())
      {
        Assert.True(Blocco.Campo<bool>(f, "GrigliaInVista"));
        Assert.Equal("1/1", Blocco.Campo<string>(f, "StatoPagine"));
      }
    }
  }
}
