/*
 * Holds the interface settings as six plain lists of fonts, colors, media items, margins,
 * dimensions and media show items. The constructor starts every list empty.
 */
using System.Collections.Generic;
using Renrotec.WinApi.DTO.MenuCache.Composite;

namespace Renrotec.WinApi.DTO.MenuCache
{
    public class InterfaceDefinition
    {
        /// <summary>
        /// These hold the item types directly, not the InterfaceFonts-style wrapper classes.
        /// </summary>
        public List<InterfaceFont> InterfaceFonts { get; set; }
        public List<InterfaceColor> InterfaceColors { get; set; }
        public List<InterfaceMediaItem> InterfaceMediaItems { get; set; }
        public List<InterfaceMargin> InterfaceMargins { get; set; }
        public List<InterfaceDimension> InterfaceDimensions { get; set; }
        public List<MediaShowMediaItem> MediaShowMediaItems { get; set; }

        public InterfaceDefinition()
        {
            InterfaceFonts = new List<InterfaceFont>();
            InterfaceColors = new List<InterfaceColor>();
            InterfaceMediaItems = new List<InterfaceMediaItem>();
            InterfaceMargins = new List<InterfaceMargin>();
            InterfaceDimensions = new List<InterfaceDimension>();
            MediaShowMediaItems = new List<MediaShowMediaItem>();
        }
    }
}
