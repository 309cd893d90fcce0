/*
 * Option enums and a command contract. LanguageFlags and VisualStudioFlags are bit sets combined
 * with |, for example CSharp | VisualBasic = 0x3, and VisualStudioFlags.All = 0xFF also sets three
 * bits above VS2017. IGalleryCommandRunner takes a replacement map and returns Processed, Skipped
 * or Continue.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace DevExpress.Projects.SyriVio {
    public enum GalleryUsageMode {
        Application,
        WebSite
    }

    public enum DesiredPlatformType {
        None,
        Windows
    }

    [Flags]
    public enum LanguageFlags {
        None = 0,
        CSharp = 0x1, 
        VisualBasic = 0x2
    }

    [Flags]
    public enum VisualStudioFlags {
        None = 0,
        VS2010 = 0x1,
        VS2012 = 0x2,
        VS2013 = 0x4,
        VS2015 = 0x8,
        VS2017 = 0x10,
        All = 0xFF
    }

    public enum DeploymentType {
        Default,
        WebSpecific
    }

    public enum GalleryCommandResult {
        Processed,
        Skipped,
        Continue
    }
    public interface IGalleryCommandRunner {
        GalleryCommandResult RunCommand(Dictionary<string, string> replacements);
    }
}
