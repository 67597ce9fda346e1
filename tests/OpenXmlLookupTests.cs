/*
 * Checks that HookDomain(1) lets a failed load of a DocumentFormat.OpenXml name return the already
 * loaded OpenXml assembly through ResolveOpenXmlAssembly, that other names and an unhooked domain
 * get nothing, and that a missing assembly file gives null. Every hook is undone in a finally so
 * other tests see a plain domain.
 */
using System;
using System.IO;
using System.Reflection;
using DocumentFormat.OpenXml;
using Xunit;

// Once hooked, a failed load of a DocumentFormat.OpenXml name is answered from the imaging
// library's resource directory (where the stand-in library lies: the test output directory).
public class OpenXmlLookupTests
{
    static readonly Assembly OpenXml = typeof(OpenXmlElement).Assembly;

    [Fact]
    public void HookedDomainAnswersAFailedOpenXmlLoadFromTheResourceDirectory()
    {
        Module1.HookDomain(1);
        try
        {
            // Unhooked, this load throws, as the next test's last check shows, so getting the same
            // assembly object here is the hook's doing.
            Assert.Same(OpenXml, Assembly.Load("DocumentFormat.OpenXml.Framework"));
        }
        finally
        {
            Module1.HookDomain(0);
        }
    }

    [Fact]
    public void OtherNamesAndAnUnhookedDomainAreNotAnswered()
    {
        Module1.HookDomain(1);
        try
        {
            Assert.Null(Module1.ResolveOpenXmlAssembly(null, new ResolveEventArgs("System.Framework")));
            Assert.Throws<FileNotFoundException>(() => Assembly.Load("System.Framework"));
        }
        finally
        {
            Module1.HookDomain(0);
        }
        Assert.Throws<FileNotFoundException>(() => Assembly.Load("DocumentFormat.OpenXml.Framework"));
    }

    [Fact]
    public void NoAssemblyFileInTheResourceDirectoryGivesNull()
    {
        string file = OpenXml.Location, moved = file + ".moved";
        // The file is moved back in finally so the test output directory is left whole for later
        // tests.
        File.Move(file, moved);
        try
        {
            Assert.Null(Module1.ResolveOpenXmlAssembly(null, new ResolveEventArgs("DocumentFormat.OpenXml")));
        }
        finally
        {
            File.Move(moved, file);
        }
    }
}
