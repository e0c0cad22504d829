/*
 * Contract for remote document processing: conversion, compression, merging, page fetch, delete,
 * rotate and reorder, and text and image extraction. It also covers PDF password protection and
 * removal, plus purchase records and usage-limit checks per device. Most operations return an
 * asynchronous string result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talnodex.Epsilon.Services
{
    public interface IMicroService
    {
        Task<string> ConvertFile(string fileName, string outputType);

        Task<string> CompressFile(string fileName);

        /// <summary>
        /// Variant of CompressFile that returns a structured CompressResult instead of a string.
        /// </summary>
        Task<CompressResult> CompressFileWithResult(string fileName);

        Task<string> FlattenFile(string fileName);

        Task<string> MergeFile(List<string> lsFiles);

        Task<string> FetchPages(string fileName, string pages);

        Task<string> DeletePages(string fileName, string pages);

        /// <summary>
        /// The rotation angle is passed as a string, like the page list.
        /// </summary>
        Task<string> RotatePages(string fileName, string pages, string degress);

        Task<string> ReorderPages(string fileName, string pages);

        Task<string> ExtractText(string fileName);

        Task<string> ExtractImage(string fileName);

        Task<string> EncryptPdf(string fileName, string userPassword, string ownerPassword);

        Task<string> DecryptPdf(string fileName, string userPassword, string ownerPassword);

        /// <summary>
        /// Every parameter has a default, so callers may omit any of them; string parameters
        /// default to empty and status to false.
        /// </summary>
        Task<string> InsertPurchase(string platform = "", string deviceId = "", string model = "", string version = "",
                                    string appName = "", string appVersion = "", string item = "", bool status = false);

        Task<string> GetLastUsed(string deviceId = "", string model = "", string version = "", string appName = "");

        Task<string> MarkLastUsed(string deviceId = "", string model = "", string version = "", string appName = "");

        Task<Int64> CanProcess(string deviceId = "", string model = "", string version = "", string appName = "");
    }
}
