/*
 * Starts the program twice on one folder: the first start, on an emptied Note/, creates page 0 and
 * its thumbnail and shows that page; the second start finds them and opens on the grid.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MyNote.Tests
{
  public class AvvioTest
  {
    // An empty Note/ gives a blank first page; saved pages give the grid.
    [Fact]
    public void PrimoAvvioCreaLaPaginaPoiMostraLaGriglia()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        Assert.True(File.Exists(Path.Combine(Banco.Note, "0.tmp")));
        Assert.True(File.Exists(Path.Combine(Banco.Note, "0_thumb.tmp")));
        Assert.False(Banco.Campo<bool>(f, "GrigliaInVista"));
        Assert.Equal("1/1", Banco.Campo<string>(f, "StatoPagine"));
      }

      // Built without Banco.NuovoForm, so Note/ is not emptied and still holds the first start's
      // page.
      using(Form1 f = new Form1())
      {
        Assert.True(Banco.Campo<bool>(f, "GrigliaInVista"));
        Assert.Equal("1/1", Banco.Campo<string>(f, "StatoPagine"));
      }
    }
  }
}
