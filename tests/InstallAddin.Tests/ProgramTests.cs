/*
 * Tests run the InstallAddin program through its entry point and check the add-in manifest it
 * writes. The single argument is star-separated: folder, name, assembly base name, client id, full
 * class name and year. A bare folder falls back to defaults for 2018. Runs for 2027 are pointed at
 * a fresh temporary program-files root.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace InstallAddin.Tests
{
  public class ProgramTests
  {
    static void Run(params string[] args)
    {
      // Wraps args in a one-element object array so the entry point receives the whole string
      // array as its single parameter.
      Assembly.Load("InstallAddin").EntryPoint.Invoke(null, new object[] { args });
    }

    static string FreshProgramFilesAddins()
    {
      string programfile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
      // The variable is set for the whole process, so it stays in effect for later tests in the
      // same run.
      Environment.SetEnvironmentVariable("ProgramW6432", programfile);
      return programfile + "\\Autodesk\\Revit\\Addins\\";
    }

    [Fact]
    public void WritesAllFieldsUnderProgramFilesFrom2027()
    {
      string addins = FreshProgramFilesAddins();
      // Example: folder D:\Tools\ plus base Beam_2027 gives D:\Tools\Beam_2027.dll, and name Beam
      // gives the manifest ArchBeam.addin.
      Run("D:\\Tools\\*Beam*Beam_2027*0C1D2E3F-1A2B-4C3D-8E9F-A0B1C2D3E4F5*Beam.App*2027");
      string manifest = File.ReadAllText(addins + "2027\\ArchBeam.addin");
      Assert.Contains("<Name>Beam</Name>", manifest);
      Assert.Contains("<Assembly>D:\\Tools\\Beam_2027.dll</Assembly>", manifest);
      Assert.Contains("<ClientId>0C1D2E3F-1A2B-4C3D-8E9F-A0B1C2D3E4F5</ClientId>", manifest);
      Assert.Contains("<FullClassName>Beam.App</FullClassName>", manifest);
    }

    [Fact]
    public void WritesDefaultsUnderCommonApplicationDataFor2018()
    {
      string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Autodesk\\Revit\\Addins\\2018";
      Run("C:\\Lib\\");
      string manifest = File.ReadAllText(folder + "\\ArchReviToDWG.addin");
      // Deletes the file and folder before asserting, because this location is not redirected to a
      // temporary folder.
      File.Delete(folder + "\\ArchReviToDWG.addin");
      Directory.Delete(folder);
      Assert.Contains("<Name>ReviToDWG</Name>", manifest);
      Assert.Contains("<Assembly>C:\\Lib\\ArchReviToDWG_2018.dll</Assembly>", manifest);
      Assert.Contains("<ClientId>FC234543-4AA8-4E9A-926D-884A0985BE79</ClientId>", manifest);
      Assert.Contains("<FullClassName>RevitToDWG.ReviToDWG_App</FullClassName>", manifest);
    }

    [Fact]
    public void WritesNothingWithoutExactlyOneArgument()
    {
      string addins = FreshProgramFilesAddins();
      Run();
      Run("D:\\Tools\\*Beam*Beam_2027*0C1D2E3F-1A2B-4C3D-8E9F-A0B1C2D3E4F5*Beam.App*2027", "second");
      Assert.False(Directory.Exists(addins + "2027"));
    }
  }
}
