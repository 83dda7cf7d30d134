/*
 * Holds two strings, Version and FwPath, and has no behavior.
 */
using System;

namespace TELBELIO.CalleRen.Core.Models
{
    public class FirmwarePackageInfo
    {
        public string Version { get; set; }
        public string FwPath { get; set; }
    }
}
