/*
 * Reads and checks the shared question database XML for the managers. LoadSavedDocument decodes
 * the copy kept in PlayerPrefs, and LoadDocument parses text and requires a <game> root. The Read
 * and GetSection helpers pull out required parts and throw FormatException, prefixed by Describe,
 * on anything missing or malformed. The managers' Initialize methods catch these and fall back to
 * empty data, while their Validate methods let them through.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using UnityEngine;
using Calnevan.Utils;

namespace Calnevan.HoroSchool.GameQuestion
{
    /// <summary>
    /// The question database document (PlayerPrefs "qdb"), shared by the managers that read it.
    /// </summary>
    internal static class QuestionDatabase
    {
        private const string QDB_KEY = "qdb";
        private const string ROOT_ELEMENT = "game";

        // The saved copy (Base64 of the Encoding.Unicode bytes), or null when none is saved or it can't be read.
        public static XmlDocument LoadSavedDocument()
        {
            XmlDocument document = null;
            // A missing key yields the empty default, which skips decoding and returns null.
            string base64Content = PlayerPrefs.GetString(QDB_KEY, string.Empty);
            if (!string.IsNullOrEmpty(base64Content))
            {
                try
                {
                    // Base64, decoding and parse errors are logged here instead of thrown, so
                    // callers only need a null check. Encoding.Unicode reads the bytes as UTF-16
                    // little-endian.
                    byte[] contentBytes = Convert.FromBase64String(base64Content);
                    document = LoadDocument(Encoding.Unicode.GetString(contentBytes));
                }
                catch (Exception exception)
                {
                    DebugUtils.LogError("Saved question data can't be read: " + exception.Message);
                }
            }
            return document;
        }

        public static XmlDocument LoadDocument(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                throw new FormatException("qdb: the document is empty");
            }

            XmlDocument document = new XmlDocument();
            // Leading U+FEFF byte-order mark characters are stripped first, since LoadXml rejects
            // text that starts with one.
            document.LoadXml(xml.TrimStart('\uFEFF'));
            if (document.DocumentElement.Name != ROOT_ELEMENT)
            {
                throw new FormatException("qdb: the root element is <" + document.DocumentElement.Name + ">, not <game>");
            }
            return document;
        }

        public static XmlElement GetSection(XmlElement root, string name)
        {
            XmlElement section = root[name];
            if (section == null)
            {
                throw new FormatException("qdb: <" + name + "> is missing");
            }
            return section;
        }

        public static int ReadInt(XmlElement element, string name)
        {
            int value;
            string text = element.GetAttribute(name);
            // The invariant culture and the Integer style accept only surrounding spaces and a
            // leading sign. For example, " -7 " reads as -7, but "1.0" throws, and so does a
            // missing attribute, for which GetAttribute returns an empty string.
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                throw new FormatException(Describe(element) + ": " + name + " \"" + text + "\" is not an integer");
            }
            return value;
        }

        public static double ReadDouble(XmlElement element, string name)
        {
            double value;
            string text = element.GetAttribute(name);
            // The Float style with the invariant culture takes a point as the decimal mark and
            // allows exponents, so "1,5" fails. NaN and the infinities parse successfully but are
            // rejected here.
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ||
                double.IsNaN(value) || double.IsInfinity(value))
            {
                throw new FormatException(Describe(element) + ": " + name + " \"" + text + "\" is not a number");
            }
            return value;
        }

        // An id of one of count sibling elements: with no duplicates, the ids run 1..count.
        public static int ReadSequentialID(XmlElement element, int count)
        {
            // Together with each caller's duplicate check, this means count elements hold exactly
            // the ids 1..count in some order. For example, three levels with ids 1, 2, 4 fail here
            // on the 4.
            int id = ReadInt(element, "id");
            if (id < 1 || id > count)
            {
                throw new FormatException(Describe(element) + ": the ids must run 1.." + count);
            }
            return id;
        }

        public static string Describe(XmlElement element)
        {
            string description = "qdb: <" + element.Name;
            if (element.HasAttribute("id"))
            {
                description += " id=\"" + element.GetAttribute("id") + "\"";
            }
            return description + ">";
        }
    }
}
