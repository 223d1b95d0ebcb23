// Stand-in for \windows\beam.exe, the handheld's infrared beaming program: a device that can't be
// had here. It "sends" the file named on its command line by copying it into Beamed/ beside
// itself, which stands for the receiving device, so a transfer can still be seen after MyNote
// deletes its own copy.
using System;
using System.IO;
using System.Reflection;

namespace Beam
{
  static class Program
  {
    static int Main(string[] args)
    {
      // MyNote passes the path unquoted, so a path with spaces arrives split in several arguments.
      string file = string.Join(" ", args);
      // Started as \windows\beam.exe, Mono opens /windows/beam.exe but reports that name behind the
      // current folder.
      string self = Assembly.GetExecutingAssembly().Location;
      if(!File.Exists(self)) self = self.Substring(self.IndexOf('\\')).Replace('\\', '/');
      string beamed = Path.Combine(Path.GetDirectoryName(self), "Beamed");
      Directory.CreateDirectory(beamed);
      File.Copy(file, Path.Combine(beamed, Path.GetFileName(file)), true);
      Console.WriteLine("beamed " + file);
      return 0;
    }
  }
}
