/*
 * Supplies the fixed set of guided product tours: four tours are written out inline, and the tours
 * from TableDesignerProductGuideId.Tours are appended after them. Each tour is a Name plus an
 * array of ProductGuideStep objects. Each step gives its kind, where its tooltip sits, which UI
 * element or image it relates to, the German title and description shown to the user, and an Order
 * value. Nothing is cached or shared. Every call builds the inline tour and step objects anew, so
 * a caller that edits them does not change what the next call returns.
 */
using Pridania.Miriro.Common.Model.ProductTour;
using Pridania.Miriro.Ppt.Components.TableDesigner;
using System.Collections.Generic;
using System.Linq;

namespace Pridania.Miriro.Ppt.Components.ProductGuide
{
    /// <summary>
    /// Holds no fields and no state, so LoadProductTours can be called at any time and in any
    /// order. To add a tour, add another ProductGuideTour to the array below, or supply it through
    /// a sequence that is concatenated the same way as the Table Designer tours.
    /// </summary>
    public static class ProductGuideLoader
    {
        /// <summary>
        /// Returns the product tours. Each tour consists of steps that are shown one after another.
        /// </summary>
        public static IEnumerable<ProductGuideTour> LoadProductTours()
        {
            // The array is built at call time, but Concat is deferred: the Table Designer tours
            // are only walked when the caller enumerates the result. They always come after the
            // four inline tours, so the inline ones keep the first positions. Because the result
            // is a lazy sequence, a caller that enumerates it twice walks the Table Designer
            // source twice. Materialising it once with ToList avoids that.
            return new ProductGuideTour[]
            {
                new ProductGuideTour
                {
                    // The logo tour has a single step. Among the steps here it is the only one
                    // with Type MenuItem and the only one that sets Action, to
                    // DialogDesignSelection. Its Order is 1, and its tooltip sits to the right of
                    // the element with ReferenceId CmdLibraryHomeInsert.
                    Name = "Logo einfügen",
                    Steps = new[]
                    {
                        new ProductGuideStep
                        {
                            // ReferenceId, Image and Action are plain string literals, and nothing
                            // here checks that the referenced control or image file exists. A
                            // renamed control id or a moved image therefore has to be changed by
                            // hand in these strings.
                            Type = ProductGuideStepType.MenuItem,
                            TooltipLocation = TooltipLocation.Right,
                            ReferenceId = "CmdLibraryHomeInsert",
                            Image = "Images/Tour/PridaniaLibraryHome_Insert.png",
                            Title = "Foliendesign für diese Präsentation verwenden.",
                            Description = "Wählen Sie diesen Eintrag um Foliendesign auszuwählen, welches Sie für diese Präsentation verwenden möchten.",
                            Order = 1,
                            Action = "DialogDesignSelection"
                        }
                    }
                },

                new ProductGuideTour
                {
                    Name = "Bibliothek Navigation",
                    Steps = new[]
                    {
                        new ProductGuideStep
                        {
                            // This tour and the two after it follow one pattern. The first step is
                            // marked Backstage, the last is marked Feature, and the steps between
                            // leave Type unset, so they keep whatever value ProductGuideStep gives
                            // by default. Order here runs 2 to 5, continuing the numbering from
                            // the first tour's single step. The compass tour continues it again
                            // with 6 to 11, while the fourth tour starts over at 1. All four steps
                            // of this tour use PridaniaLibraryHome.png and place the tooltip below
                            // the element.
                            Type = ProductGuideStepType.Backstage,
                            TooltipLocation = TooltipLocation.Bottom,
                            ReferenceId = "TabHome",
                            Image = "Images/Tour/PridaniaLibraryHome.png",
                            Title = "Willkommen im Bereich Bibliothek",
                            Description = "Die Pridania.-Bibliothek enthält die mächtigsten Funktionen von Pridania., beginnend beim toleranten Einfügen von Folien und Formen, Icons, Bildern und Diagrammen. Die Symbole dienen als Verknüpfungen zur leistungsstarken Suche, zur Autorenliste und den letzten Elementen.",
                            Order = 2
                        },

                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Bottom,
                            ReferenceId = "GrpSlides",
                            Image = "Images/Tour/PridaniaLibraryHome.png",
                            Title = "Folien",
                            Description = "Klicken Sie hier, um nach Foliendecks oder einzelnen Folien zu suchen. Per Drag & Drop fügen Sie diese an der gewünschten Stelle ein. Alternativ nutzen Sie die nachfolgenden Optionen.",
                            Order = 3
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Bottom,
                            ReferenceId = "TglLibraryHomeTreeSlides",
                            Image = "Images/Tour/PridaniaLibraryHome.png",
                            Title = "Alle Folien aus der Bibliothek im Strukturbaum anzeigen",
                            Description = "Aktivieren Sie diese Funktion, um alle Folien aller Foliendecks aus der Bibliothek im Strukturbaum anzuzeigen.",
                            Order = 4
                        },
                        new ProductGuideStep
                        {
                            Type = ProductGuideStepType.Feature,
                            TooltipLocation = TooltipLocation.Bottom,
                            ReferenceId = "TglLibraryHomeGridSlides",
                            Image = "Images/Tour/PridaniaLibraryHome.png",
                            Title = "Alle Folien aus der Bibliothek im Raster anzeigen",
                            Description = "Aktivieren Sie diese Funktion, um alle Folien aus der Bibliothek im Raster anzuzeigen.",
                            Order = 5
                        }
                    }
                },

                new ProductGuideTour
                {
                    Name = "Kompass bzw. Schnellnavigation",
                    Steps = new[]
                    {
                        new ProductGuideStep
                        {
                            // The compass tour places every tooltip to the right of its element
                            // and uses Compass.png for all six steps. The ReferenceId
                            // KompassButton appears on three steps (Order 6, 8 and 10), so those
                            // steps point at the same control while their titles name different
                            // views. KompassButtonList, KompassButtonTree and KompassButtonFilter
                            // each appear once.
                            Type = ProductGuideStepType.Backstage,
                            TooltipLocation = TooltipLocation.Right,
                            ReferenceId = "KompassButton",
                            Image = "Images/Products/Compass.png",
                            Title = "Kompass",
                            Description = "Mit Kompass sind Sie immer im Bilde, wenn es um die Struktur einer Präsentation geht. Sie sehen sofort die Folien als auch Objektgruppen und Element ihrerselbe. Element burschen asdsa da dawdawda dwadad wadaw adawdd wadawd.",
                            Order = 6
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Right,
                            ReferenceId = "KompassButtonList",
                            Image = "Images/Products/Compass.png",
                            Title = "Listenansicht",
                            Description = "Die Listenansicht mit allen Folien ist besonders bei linearen Präsentationen von Vorteil. Durch Klick auf ein Element wird es in ihrer Powerpointpräsentation direkt angezeigt.",
                            Order = 7
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Right,
                            ReferenceId = "KompassButton",
                            Image = "Images/Products/Compass.png",
                            Title = "Baumansicht",
                            Description = "Der Kompass bietet auch eine Baumansicht, welche über zahlreiche Einstellungen (Filter, zoombare Breadcrumbs, usw.) verfügt.",
                            Order = 8
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Right,
                            ReferenceId = "KompassButtonTree",
                            Image = "Images/Products/Compass.png",
                            Title = "Filter Elemente",
                            Description = "Elemente lassen sich in der Baumansicht zusätzlich filtern. Klicken Sie auf die entsprechende Checkbox.",
                            Order = 9
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Right,
                            ReferenceId = "KompassButton",
                            Image = "Images/Products/Compass.png",
                            Title = "Folienvorschau",
                            Description = "In der Folienvorschau werden die Layoutelemente wie z. B. der Footer angezeigt.",
                            Order = 10
                        },
                        new ProductGuideStep
                        {
                            Type = ProductGuideStepType.Feature,
                            TooltipLocation = TooltipLocation.Right,
                            ReferenceId = "KompassButtonFilter",
                            Image = "Images/Products/Compass.png",
                            Title = "Filtern mit Hashtags (#)",
                            Description = "Einmalig oder regelmäßig kommentieren Sie bestimmte Elemente auf den Folien mit Hashtags. Die jeweilige Kategorie können Sie immer wieder filtern.",
                            Order = 11
                        }
                    }
                },

                new ProductGuideTour
                {
                    Name = "Bibliothek Online/Intern",
                    Steps = new[]
                    {
                        new ProductGuideStep
                        {
                            // None of this tour's ten steps sets ReferenceId, unlike the other
                            // tours; each sets HorizontalOffset instead. The offset is 0 on the
                            // first two steps, then rises through 80, 160, 250, 390, 630, 910 and
                            // 1330 to 1660 on the last step, and every tooltip is placed at the
                            // top. Order runs 1 to 10. The last step sets Type to Feature after
                            // its other values; the order of assignments in an object initializer
                            // has no effect, so it is marked like the final steps of the other
                            // tours.
                            Type = ProductGuideStepType.Backstage,
                            TooltipLocation = TooltipLocation.Top,
                            Image = "Images/Products/Pridania_pridania_library.png",
                            Title = "Benutzertour startet", 
                            Description = "Lernen Sie jetzt die interne und Online-Bibliothek von Pridania. kennen.",
                            Order = 1,
                            HorizontalOffset = 0
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Top,
                            Image = "Images/Tour/PridaniaOnline.png",
                            Title = "Was ist die Online-Bibliothek?",
                            Description = "Unsere Online-Bibliothek ermöglicht es Ihnen, alle Informationen auf unserer Webseite jederzeit offline zu öffnen und flexibel auf Events, auf der Reise oder im Home-Office zuzugreifen. Artikel, Informationen oder Präsentationen, die Sie im Unterricht gerne zeigen möchten, stehen ebenfalls zur Verfügung. Durch den speziellen Kompass lässt sich in vertikalen Themenstrukturen ähnlich einem Baumdiagramm navigieren.",
                            Order = 2,
                            HorizontalOffset = 0
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Top,
                            Image = "Images/Tour/PridaniaLibraryHome.png",
                            Title = "Die Online-Folienbibliothek",
                            Description = "Hier finden Sie alle Folien der Online-Bibliothek.",
                            Order = 3,
                            HorizontalOffset = 80
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Top,
                            Image = "Images/Tour/PridaniaLibraryHome.png",
                            Title = "Die Interne Bibliothek",
                            Description = "Im Bereich der Library finden Sie alle Arbeitsmittel, geordnet nach Fachbereichen und Jahrgangsstufen. In den meisten Geschäftsbereichen wird eine identische Bibliothek verwendet. Alle Materialien können schnell und flexibel per Drag & Drop in Ihrer Lieblingsapp abgelegt werden.",
                            Order = 4,
                            HorizontalOffset = 160
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Top,
                            Image = "Images/Tour/ButtonIcons.png",
                            Title = "Neuerungen in der Bibliothek",
                            Description = "Alle Artikel aktueller Magazine erscheinen ab dem neuesten Update im Bereich der Neuerungen.",
                            Order = 5,
                            HorizontalOffset = 250
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Top,
                            Image = "Images/Tour/PridaniaLibrarySearch.png",
                            Title = "Suche",
                            Description = "Mit der integrierten Pridania.-Suche nutzen Sie, wie bei Google, immer die Wortkombinationen, die Sie dort auch in den Suchschlitz eingeben. Die Beste Übereinstimmung erscheint dann in den Suchergebnissen ganz oben. Beispiel: Löschung von masernhal wird als masern masernh masernhal angezeigt. hrefgdzfffz",
                            Order = 6,
                            HorizontalOffset = 390
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Top,
                            Image = "Images/Tour/ButtonFont.png",
                            Title = "Schrifteinstellungen",
                            Description = "Hier steuern Sie die allgemeinen Schrifteinstellungen der Bibliothek. Die angepasste Schrift ist sowohl in der internen als auch in der Online-Bibliothek sichtbar.",
                            Order = 7,
                            HorizontalOffset = 630
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Top,
                            Image = "Images/Products/slideLibrary.png",
                            Title = "Folien",
                            Description = "Im Folienbereich zeigen wir Ihnen Fundstücke rund um die Folien. Wählen Sie zwischen Foliendecks und Einzelfolien. Eine Vorschau ist wirklich nützlich, um den Inhalt der Folie zu begutachten.",
                            Order = 8,
                            HorizontalOffset = 910
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Top,
                            Image = "Images/Products/ppt.png",
                            Title = "Starten Sie die Demobibliothek als Beispiel",
                            Description = "Klicken Sie unten auf das Beispiel. Per Drag & Drop können Sie die Examples direkt in Ihrem aktuellen Foliendeck ablegen.",
                            Order = 9,
                            HorizontalOffset = 1330
                        },
                        new ProductGuideStep
                        {
                            TooltipLocation = TooltipLocation.Top,
                            Image = "Images/Products/keyboardLetter.png",
                            Title = "Fertig!",
                            Description = "Ob Onlinebibliothek oder vorhandene Präsentationen, bunte Icons, wunderschöne Bilder, die Pridania.-Suche wird Sie sicher nicht enttäuschen. Also, stets am Laufenden bleiben. :)",
                            Order = 10,
                            Type = ProductGuideStepType.Feature,
                            HorizontalOffset = 1660
                        }
                    }
                }
                    
            }.Concat(TableDesignerProductGuideId.Tours);
        }
    }
}
