/*
 * Holds the attributes of one print job as plain public fields: its identity, status, owner, paper
 * and page details, size, submission time, queue position, orientation, copies, color, quality,
 * media type and the raw Win32.DEVMODE.
 */
using System;

namespace PrintViewer
{
    class JobAttributes
    {
        //JOB_INFO_1
        public string dataType;
        public string shortDocument;
        public uint jobId;
        public string jobStatus;
        public string owner;
        public short paperLength;
        public short paperWidth;
        public string paperSize;
        public string printProcessor;
        public uint sizeInBytes;
        public string size;
        public uint statusMask;
        public DateTime timeSubmitted;
        public uint totalPages;
        public string orientation;   //Landscape or Portrait
        public short copies;
        public string color;
        public string quality;
        public string mediaType;
        public uint position;
        public Win32.DEVMODE devMode;
    }
}
