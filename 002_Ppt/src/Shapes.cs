/*
 * Implements two PowerPoint ribbon command handlers and a static helper that sets the proofing
 * language on slide text. MasterSpellCheckHandler reads the language chosen on the Ribbon instance
 * and passes it to ProofingLanguageApplier, along with either the whole active presentation or
 * only the active slide. The applier walks from presentation to slide to shape, and then into
 * table cells, group members, text frames or SmartArt nodes. It recurses through nested groups and
 * switches to the Office core shape type once inside SmartArt. SaveSlideToLibraryHandler renders
 * the first selected slide to an image, reloads every slide library and opens a modal save dialog
 * that lists only the writable ones. All services come from PridaniaFactory.GetInstance, and these
 * classes keep no fields of their own besides the static language map.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms.Library;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Components.SlideLibrary;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using IPresentationApplication = Microsoft.Office.Interop.PowerPoint.Application;

/// <summary>
/// One handler serves both ribbon buttons listed in the attribute, and OnAction tells them apart by
/// e.Id, so each case label there must match an id here character for character.
/// </summary>
[HandlerId(handlerIds: new[] { "masterSpellCheckPresentation", "masterSpellCheckSlide" })]
sealed class MasterSpellCheckHandler : SelectionChangedHandler {
    // The buttons are enabled only once a proofing language has been picked;
    // default(MsoLanguageID), the enum's zero value, serves as "nothing chosen".
    public override bool IsAvailable(IRibbonControl e) {
        return PridaniaFactory.GetInstance<Ribbon>().proofingLanguage != default(MsoLanguageID);
    }

    // Applies the Ribbon's selected proofing language either to the whole active presentation or
    // only to the active slide, depending on which button fired.
    public override OnActionResult OnAction(IRibbonControl e) {
        // Despite the variable name, this holds the PowerPoint Application object, from which the
        // active presentation or slide is taken.
        var selection = PridaniaFactory.GetInstance<IPresentationApplication>();
        // The availability test is repeated here, so a click that arrives after the language was
        // cleared does nothing instead of applying the zero value.
        if (PridaniaFactory.GetInstance<Ribbon>().proofingLanguage != default(MsoLanguageID)) {
            // An id that matches neither case falls through without any effect and still returns
            // EmptyPassed.
            switch (e.Id) {
                case "masterSpellCheckPresentation":
                    // Every slide of the active presentation is processed, and failures are caught
                    // per slide inside ApplyLanguageToSlide, so one failing slide does not stop
                    // the others.
                    ProofingLanguageApplier.ApplyLanguageToPresentation(selection.ActivePresentation, PridaniaFactory.GetInstance<Ribbon>().proofingLanguage);
                    break;
                case "masterSpellCheckSlide":
                    // ActiveSlide is an extension on the application object, and the slide it
                    // returns is passed straight through; errors while walking its shapes are
                    // logged, not thrown.
                    ProofingLanguageApplier.ApplyLanguageToSlide(selection.ActiveSlide(true, false), PridaniaFactory.GetInstance<Ribbon>().proofingLanguage);
                    break;

            }
        }
        // The same result is returned whether or not any language was applied.
        return OnActionResult.EmptyPassed;
    }
}

/// <summary>
/// Both listed ribbon ids run the same save-to-library flow; e.Id is never inspected.
/// </summary>
[HandlerId(handlerIds: new[] { "MiriroSaveSlideInLibrary", "PridaniaMiriroSaveSlideLibrary" })]
sealed class SaveSlideToLibraryHandler : SelectionChangedHandler {
    // Enabled only when the active window's selection is of slide type and holds at least one
    // slide, for example after a click in the thumbnail pane; a shape or text selection disables
    // the command.
    public override bool IsAvailable(IRibbonControl e) {
        // The null-conditional chain yields null when any link is null, and the next line treats
        // that as unavailable.
        var selection = PridaniaFactory.GetInstance<IPresentationApplication>()?.ActiveWindow?.Selection;
        return selection != null && selection.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionSlides && selection.SlideRange.Count >= 1;
    }

    // Captures the first selected slide as a picture, refreshes all libraries, then shows a modal
    // dialog for saving into one of the writable libraries.
    public override OnActionResult OnAction(IRibbonControl e) {
        // SlideRange is 1-based, so index 1 is the first selected slide; when several slides are
        // selected, only this one is rendered here.
        var currentSlide = PridaniaFactory.GetInstance<SelectionService>().Selection().SlideRange[1];
        // The variable starts as null only so it can be assigned inside the using block below and
        // still be used after the block ends.
        System.Drawing.Image image = null;
        // SelectionService notifications are suspended while the slide is rendered and resume when
        // the returned handle is disposed at the end of the block, so selection-change handling is
        // held back during the capture.
        using (PridaniaFactory.GetInstance<SelectionService>().SuspendNotification()) {
            image = currentSlide.ToImage();
        }
        // libs is enumerated twice below: once to reload every library and once to build the
        // dialog's list.
        var libs = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LibraryHost.Instances;
        // Every library is reloaded, read-only ones included, so the dialog works from freshly
        // loaded item lists.
        foreach (var library in libs) {
            // A new LibraryLoader is created per library, and the dialog below reads
            // SlideLibraryItems from these same library objects.
            new LibraryLoader().Reload(library.SlideLibraryItems);
        }
        // Only libraries whose path is not read-only are offered, and IsReadonly is read through
        // its Value property, so each library path must have it set for the filter to run; the
        // rendered image goes to the dialog together with the item arrays.
        using (var f = new LibraryDocumentSaveSlideDeck(libs.Where(
            in_ => !in_.LibraryPath.IsReadonly.Value // cannot save files into readonly libraries
            ).Select(lib => lib.SlideLibraryItems).ToArray(), image) {
                HelpLink = "https://miriro.com/wiki/doku.php?id=de:slideansicht:power-point_archiv_funktion",
            }) {
            // ShowFormModal blocks until the dialog closes, and the using block then disposes the
            // form.
            PridaniaLibrarySaveFormNew.ShowFormModal(f);
        }
        // EmptyPassed is returned whether or not the user saved anything.
        return OnActionResult.EmptyPassed;
    }
}

/// <summary>
/// Static helpers that map display names to Office language IDs and push a chosen ID into every
/// text-bearing part of a slide; all members are static.
/// </summary>
sealed class ProofingLanguageApplier {
    /// <summary>
    /// Built once, on first use of the class. As a SortedDictionary it enumerates in key order
    /// under the default string comparer, so any list filled from it comes out sorted by display
    /// name.
    /// </summary>
    internal static SortedDictionary<String, MsoLanguageID> LanguageIdMap = CreateLanguageIdMap();
    /// <summary>
    /// Most keys are literal English names, and the rest come from StringLookup.Get at run time.
    /// The collection initializer calls Add, so two equal keys throw ArgumentException; this
    /// includes a lookup result that repeats another key. Because this runs from a static field
    /// initializer, that failure surfaces as a TypeInitializationException on first use of the
    /// class.
    /// </summary>
    internal static SortedDictionary<String, MsoLanguageID> CreateLanguageIdMap() {
        // The final entry maps to msoLanguageIDNoProofing, so choosing it marks text as not to be
        // spell-checked rather than leaving the existing language alone.
        return new SortedDictionary<String, MsoLanguageID> {
            { "Afrikaans – Suid Afrika", MsoLanguageID.msoLanguageIDAfrikaans },
            { "Albanian – Albania", MsoLanguageID.msoLanguageIDAlbanian },
            { "Amharic – Ethiopia", MsoLanguageID.msoLanguageIDAmharic },
            { "Arabic – Saudi Arabia", MsoLanguageID.msoLanguageIDArabic },
            { StringLookup.Get(-21822948), MsoLanguageID.msoLanguageIDArabicAlgeria },
            { StringLookup.Get(-21822879), MsoLanguageID.msoLanguageIDArabicBahrain },
            { StringLookup.Get(-21822858), MsoLanguageID.msoLanguageIDArabicEgypt },
            { StringLookup.Get(-21822887), MsoLanguageID.msoLanguageIDArabicIraq },
            { StringLookup.Get(-21822805), MsoLanguageID.msoLanguageIDArabicJordan },
            { StringLookup.Get(-21822785), MsoLanguageID.msoLanguageIDArabicKuwait },
            { StringLookup.Get(-21822845), MsoLanguageID.msoLanguageIDArabicLebanon },
            { StringLookup.Get(-21822744), MsoLanguageID.msoLanguageIDArabicLibya },
            { StringLookup.Get(-21822725), MsoLanguageID.msoLanguageIDArabicMorocco },
            { StringLookup.Get(-21822784), MsoLanguageID.msoLanguageIDArabicOman },
            { StringLookup.Get(-21822766), MsoLanguageID.msoLanguageIDArabicQatar },
            { StringLookup.Get(-21822683), MsoLanguageID.msoLanguageIDArabicSyria },
            { StringLookup.Get(-21822712), MsoLanguageID.msoLanguageIDArabicTunisia },
            { StringLookup.Get(-21822691), MsoLanguageID.msoLanguageIDArabicUAE },
            { StringLookup.Get(-21822610), MsoLanguageID.msoLanguageIDArabicYemen },
            { "Armenian - Armenia", MsoLanguageID.msoLanguageIDArmenian },
            { "Assamese", MsoLanguageID.msoLanguageIDAssamese },
            { "Azeri, Cyrillic – Azerbaijan", MsoLanguageID.msoLanguageIDAzeriCyrillic },
            { "Azeri – Azerbaijan", MsoLanguageID.msoLanguageIDAzeriLatin },
            { "Bangla", MsoLanguageID.msoLanguageIDBengali },
            { "Basque – Spain", MsoLanguageID.msoLanguageIDBasque },
            { "Belgian French", MsoLanguageID.msoLanguageIDBelgianFrench },
            { "Belgian Dutch", MsoLanguageID.msoLanguageIDBelgianDutch },
            { "Bosnian – Bosnia", MsoLanguageID.msoLanguageIDBosnian },
            { StringLookup.Get(-21822512), MsoLanguageID.msoLanguageIDBosnianBosniaHerzegovinaCyrillic },
            { StringLookup.Get(-21822454), MsoLanguageID.msoLanguageIDBosnianBosniaHerzegovinaLatin },
            { "Bulgarian – Bulgaria", MsoLanguageID.msoLanguageIDBulgarian },
            { "Burmese – Burma", MsoLanguageID.msoLanguageIDBurmese },
            { StringLookup.Get(-21822295), MsoLanguageID.msoLanguageIDByelorussian },
            { "Catalan", MsoLanguageID.msoLanguageIDCatalan },
            { "Cherokee – United States", MsoLanguageID.msoLanguageIDCherokee },
            { "Chinese (Hong Kong SAR)", MsoLanguageID.msoLanguageIDChineseHongKongSAR },
            { "Chinese (Macao SAR)", MsoLanguageID.msoLanguageIDChineseMacaoSAR },
            { "Chinese (PRC)", MsoLanguageID.msoLanguageIDSimplifiedChinese },
            { "Chinese (Singapore)", MsoLanguageID.msoLanguageIDChineseSingapore },
            { "Chinese (Taiwan)", MsoLanguageID.msoLanguageIDTraditionalChinese },
            { "Croatian", MsoLanguageID.msoLanguageIDCroatian },
            { "Czech", MsoLanguageID.msoLanguageIDCzech },
            { "Danish", MsoLanguageID.msoLanguageIDDanish },
            { StringLookup.Get(-21822197), MsoLanguageID.msoLanguageIDDivehi },
            { "Dutch – Netherlands", MsoLanguageID.msoLanguageIDDutch },
            { StringLookup.Get(-21822188), MsoLanguageID.msoLanguageIDEdo },
            { "English – Australia", MsoLanguageID.msoLanguageIDEnglishAUS },
            { "English – Belize", MsoLanguageID.msoLanguageIDEnglishBelize },
            { "English – Canada", MsoLanguageID.msoLanguageIDEnglishCanadian },
            { "English – Caribbean", MsoLanguageID.msoLanguageIDEnglishCaribbean },
            { "English – Indonesia", MsoLanguageID.msoLanguageIDEnglishIndonesia },
            { "English – Ireland", MsoLanguageID.msoLanguageIDEnglishIreland },
            { "English – Jamaica", MsoLanguageID.msoLanguageIDEnglishJamaica },
            { "English – New Zealand", MsoLanguageID.msoLanguageIDEnglishNewZealand },
            { "English – Philippines", MsoLanguageID.msoLanguageIDEnglishPhilippines },
            { "English – South Africa", MsoLanguageID.msoLanguageIDEnglishSouthAfrica },
            { "English – Trinidad", MsoLanguageID.msoLanguageIDEnglishTrinidadTobago },
            { "English – United Kingdom", MsoLanguageID.msoLanguageIDEnglishUK },
            { "English – United States", MsoLanguageID.msoLanguageIDEnglishUS },
            { "English – Zimbabwe", MsoLanguageID.msoLanguageIDEnglishZimbabwe },
            { "Estonian – Estonia", MsoLanguageID.msoLanguageIDEstonian },
            { "Faroese", MsoLanguageID.msoLanguageIDFaeroese },
            { "Filipino", MsoLanguageID.msoLanguageIDFilipino },
            { "Finnish", MsoLanguageID.msoLanguageIDFinnish },
            { "French – Cameroon", MsoLanguageID.msoLanguageIDFrenchCameroon },
            { "French – Canada", MsoLanguageID.msoLanguageIDFrenchCanadian },
            { "French – Cote d'Ivoire", MsoLanguageID.msoLanguageIDFrenchCotedIvoire },
            { "French – Democratic Rep. of Congo", MsoLanguageID.msoLanguageIDFrenchCongoDRC },
            { "French – Haiti", MsoLanguageID.msoLanguageIDFrenchHaiti },
            { "French – Luxembourg", MsoLanguageID.msoLanguageIDFrenchLuxembourg },
            { "French – Mali", MsoLanguageID.msoLanguageIDFrenchMali },
            { "French – Monaco", MsoLanguageID.msoLanguageIDFrenchMonaco },
            { "French – Morocco", MsoLanguageID.msoLanguageIDFrenchMorocco },
            { "French – Reunion", MsoLanguageID.msoLanguageIDFrenchReunion },
            { "French – Senegal", MsoLanguageID.msoLanguageIDFrenchSenegal },
            { "French – Switzerland", MsoLanguageID.msoLanguageIDSwissFrench },
            { "French – West Indies", MsoLanguageID.msoLanguageIDFrenchWestIndies },
            { "French", MsoLanguageID.msoLanguageIDFrench },
            { "Frisian – Netherlands", MsoLanguageID.msoLanguageIDFrisianNetherlands },
            { "Fulfulde (Nigeria)", MsoLanguageID.msoLanguageIDFulfulde }, 
            { "Gaelic (Ireland)", MsoLanguageID.msoLanguageIDGaelicIreland },
            { "Galician", MsoLanguageID.msoLanguageIDGalician },
            { "Georgian - Georgia", MsoLanguageID.msoLanguageIDGeorgian },
            { "German – Austria", MsoLanguageID.msoLanguageIDGermanAustria },
            { "German – Germany", MsoLanguageID.msoLanguageIDGerman },
            { "German – Liechtenstein", MsoLanguageID.msoLanguageIDGermanLiechtenstein },
            { "German – Luxembourg", MsoLanguageID.msoLanguageIDGermanLuxembourg },
            { "German – Switzerland", MsoLanguageID.msoLanguageIDSwissGerman },
            { "Greek", MsoLanguageID.msoLanguageIDGreek },
            { "Guarani", MsoLanguageID.msoLanguageIDGuarani },
            { "Gujarati – India", MsoLanguageID.msoLanguageIDGujarati },
            { "Hausa (Nigeria)", MsoLanguageID.msoLanguageIDHausa },
            { "Hawaiian (United States)", MsoLanguageID.msoLanguageIDHawaiian },
            { "Hebrew", MsoLanguageID.msoLanguageIDHebrew },
            { "Hindi", MsoLanguageID.msoLanguageIDHindi },
            { "Hungarian", MsoLanguageID.msoLanguageIDHungarian },
            { StringLookup.Get(-21792528), MsoLanguageID.msoLanguageIDIbibio },
            { "Icelandic – Iceland", MsoLanguageID.msoLanguageIDIcelandic },
            { "Igbo (Nigeria)", MsoLanguageID.msoLanguageIDIgbo },
            { "Indonesian", MsoLanguageID.msoLanguageIDIndonesian },
            { "Inuktitut – Canada", MsoLanguageID.msoLanguageIDInuktitut },  
            { "Italian – Italy", MsoLanguageID.msoLanguageIDItalian },
            { "Italian – Switzerland", MsoLanguageID.msoLanguageIDSwissItalian },
            { "Japanese", MsoLanguageID.msoLanguageIDJapanese },
            { "Kannada", MsoLanguageID.msoLanguageIDKannada },
            { StringLookup.Get(-21792412), MsoLanguageID.msoLanguageIDKanuri },
            { "Kashmiri – India", MsoLanguageID.msoLanguageIDKashmiri },
            { StringLookup.Get(-21792448), MsoLanguageID.msoLanguageIDKashmiriDevanagari },
            { "Kazakh – Kazakhstan", MsoLanguageID.msoLanguageIDKazakh },
            { "Khmer – Cambodia", MsoLanguageID.msoLanguageIDKhmer },
            { "Kirghiz – Kyrgyzstan", MsoLanguageID.msoLanguageIDKirghiz },
            { "Konkani", MsoLanguageID.msoLanguageIDKonkani },
            { "Korean", MsoLanguageID.msoLanguageIDKorean },
            { StringLookup.Get(-21792276), MsoLanguageID.msoLanguageIDKyrgyz },
            { "Lao – Peoples Dem. Rep.", MsoLanguageID.msoLanguageIDLao },
            { "Latin", MsoLanguageID.msoLanguageIDLatin },
            { "Latvian – Latvia", MsoLanguageID.msoLanguageIDLatvian },
            { "Lithuanian", MsoLanguageID.msoLanguageIDLithuanian },
            { "Macedonian – Macedonia", MsoLanguageID.msoLanguageIDMacedonianFYROM },
            { "Malay – Brunei", MsoLanguageID.msoLanguageIDMalayBruneiDarussalam },
            { "Malay – Malaysia", MsoLanguageID.msoLanguageIDMalaysian },
            { "Malayalam", MsoLanguageID.msoLanguageIDMalayalam },
            { "Maltese", MsoLanguageID.msoLanguageIDMaltese },
            { StringLookup.Get(-21792191), MsoLanguageID.msoLanguageIDManipuri },
            { "Maori (New Zealand)", MsoLanguageID.msoLanguageIDMaori },
            { "Marathi", MsoLanguageID.msoLanguageIDMarathi },
            { StringLookup.Get(-21792128), MsoLanguageID.msoLanguageIDMixed },
            { "Mongolian – Mongolia", MsoLanguageID.msoLanguageIDMongolian },
            { "Nepali (Nepal)", MsoLanguageID.msoLanguageIDNepali },
            { "Norwegian – Bokmol", MsoLanguageID.msoLanguageIDNorwegianBokmol },
            { "Norwegian – Nynorsk", MsoLanguageID.msoLanguageIDNorwegianNynorsk },
            { "Odiya (India)", MsoLanguageID.msoLanguageIDOriya },
            { StringLookup.Get(-21791950), MsoLanguageID.msoLanguageIDOromo },
            { "Pashto – Afghanistan", MsoLanguageID.msoLanguageIDPashto },
            { "Persian – Afghanistan", MsoLanguageID.msoLanguageIDFarsi },
            { "Polish", MsoLanguageID.msoLanguageIDPolish },
            { "Portuguese – Brazil", MsoLanguageID.msoLanguageIDBrazilianPortuguese },
            { "Portuguese – Portugal", MsoLanguageID.msoLanguageIDPortuguese },
            { "Punjabi (India)", MsoLanguageID.msoLanguageIDPunjabi },
            { "Quechua (Bolivia)", MsoLanguageID.msoLanguageIDQuechuaBolivia },
            { "Quechua (Ecuador)", MsoLanguageID.msoLanguageIDQuechuaEcuador },
            { "Quechua (Peru)", MsoLanguageID.msoLanguageIDQuechuaPeru },
            { "Rhaeto-Romanic (Italy)", MsoLanguageID.msoLanguageIDRhaetoRomanic },
            { "Romanian", MsoLanguageID.msoLanguageIDRomanian },
            { "Romanian – Moldova", MsoLanguageID.msoLanguageIDRomanianMoldova },
            { "Russian – Moldova", MsoLanguageID.msoLanguageIDRussianMoldova },
            { "Russian", MsoLanguageID.msoLanguageIDRussian },
            { "Sami – Lappish", MsoLanguageID.msoLanguageIDSamiLappish },
            { "Sanskrit", MsoLanguageID.msoLanguageIDSanskrit },
            { "Scottish Gaelic", MsoLanguageID.msoLanguageIDGaelicScotland },
            { StringLookup.Get(-21791689), MsoLanguageID.msoLanguageIDSepedi },
            { "Serbian (Cyrillic)", MsoLanguageID.msoLanguageIDSerbianCyrillic },
            { "Serbian (Cyrillic, Bosnia and Herzegovina)", MsoLanguageID.msoLanguageIDSerbianBosniaHerzegovinaCyrillic },
            { "Serbian (Latin)", MsoLanguageID.msoLanguageIDSerbianLatin },
            { "Serbian (Latin, Bosnia and Herzegovina)", MsoLanguageID.msoLanguageIDSerbianBosniaHerzegovinaLatin },
            { "Sesotho sa Leboa", MsoLanguageID.msoLanguageIDSesotho }, 
            { "Setswana/Tswana – Botswana", MsoLanguageID.msoLanguageIDTswana },
            { "Sindhi – Pakistan", MsoLanguageID.msoLanguageIDSindhi },
            { StringLookup.Get(-21791500), MsoLanguageID.msoLanguageIDSindhiPakistan },
            { "Sinhalese – Sri Lanka", MsoLanguageID.msoLanguageIDSinhalese },
            { "Slovak", MsoLanguageID.msoLanguageIDSlovak },
            { "Slovenian", MsoLanguageID.msoLanguageIDSlovenian },
            { "Somali", MsoLanguageID.msoLanguageIDSomali },
            { "Sorbian", MsoLanguageID.msoLanguageIDSorbian },
            { "Spanish – Argentina", MsoLanguageID.msoLanguageIDSpanishArgentina },
            { "Spanish – Bolivia", MsoLanguageID.msoLanguageIDSpanishBolivia },
            { "Spanish – Chile", MsoLanguageID.msoLanguageIDSpanishChile },
            { "Spanish – Colombia", MsoLanguageID.msoLanguageIDSpanishColombia },
            { "Spanish – Costa Rica", MsoLanguageID.msoLanguageIDSpanishCostaRica },
            { "Spanish – Dominican Republic", MsoLanguageID.msoLanguageIDSpanishDominicanRepublic },
            { "Spanish – Ecuador", MsoLanguageID.msoLanguageIDSpanishEcuador },
            { "Spanish – El Salvador", MsoLanguageID.msoLanguageIDSpanishElSalvador },
            { "Spanish – Guatemala", MsoLanguageID.msoLanguageIDSpanishGuatemala },
            { "Spanish – Honduras", MsoLanguageID.msoLanguageIDSpanishHonduras },
            { "Spanish – Mexico", MsoLanguageID.msoLanguageIDMexicanSpanish },
            { "Spanish – Modern Sort", MsoLanguageID.msoLanguageIDSpanishModernSort },
            { "Spanish – Nicaragua", MsoLanguageID.msoLanguageIDSpanishNicaragua },
            { "Spanish – Panama", MsoLanguageID.msoLanguageIDSpanishPanama },
            { "Spanish – Paraguay", MsoLanguageID.msoLanguageIDSpanishParaguay },
            { "Spanish – Peru", MsoLanguageID.msoLanguageIDSpanishPeru },
            { "Spanish – Puerto Rico", MsoLanguageID.msoLanguageIDSpanishPuertoRico },
            { "Spanish – Uruguay", MsoLanguageID.msoLanguageIDSpanishUruguay },
            { "Spanish – Venezuela", MsoLanguageID.msoLanguageIDSpanishVenezuela },
            { "Spanish", MsoLanguageID.msoLanguageIDSpanish },
            { "Standard Moroccan Tamazight (Arabic script)", MsoLanguageID.msoLanguageIDTamazight },
            { "Standard Moroccan Tamazight (Latin script)", MsoLanguageID.msoLanguageIDTamazightLatin }, 
            { StringLookup.Get(-21791013), MsoLanguageID.msoLanguageIDSutu },
            { "Swahili – Kenya", MsoLanguageID.msoLanguageIDSwahili },
            { "Swedish", MsoLanguageID.msoLanguageIDSwedish },
            { "Swedish – Finland", MsoLanguageID.msoLanguageIDSwedishFinland },
            { "Syriac", MsoLanguageID.msoLanguageIDSyriac },
            { "Tajik", MsoLanguageID.msoLanguageIDTajik },
            { "Tamil – India", MsoLanguageID.msoLanguageIDTamil },
            { "Tatar – Russia", MsoLanguageID.msoLanguageIDTatar },
            { "Telugu – India", MsoLanguageID.msoLanguageIDTelugu },
            { "Thai", MsoLanguageID.msoLanguageIDThai },
            { "Tibetan", MsoLanguageID.msoLanguageIDTibetan },
            { "Tigrigna – Eritrea", MsoLanguageID.msoLanguageIDTigrignaEritrea },
            { StringLookup.Get(-21790762), MsoLanguageID.msoLanguageIDTigrignaEthiopic },
            { StringLookup.Get(-21794792), MsoLanguageID.msoLanguageIDTsonga },
            { "Turkish", MsoLanguageID.msoLanguageIDTurkish },
            { "Turkmen", MsoLanguageID.msoLanguageIDTurkmen },
            { "Ukrainian", MsoLanguageID.msoLanguageIDUkrainian },
            { "Urdu", MsoLanguageID.msoLanguageIDUrdu }, 
            { "Uzbek – Cyrillic", MsoLanguageID.msoLanguageIDUzbekCyrillic },
            { "Uzbek – Latin", MsoLanguageID.msoLanguageIDUzbekLatin },
            { "Venda", MsoLanguageID.msoLanguageIDVenda }, 
            { "Vietnamese", MsoLanguageID.msoLanguageIDVietnamese },
            { "Welsh", MsoLanguageID.msoLanguageIDWelsh },
            { "Xhosa/Isixhosa – South Africa", MsoLanguageID.msoLanguageIDXhosa },
            { "Yi (PRC)", MsoLanguageID.msoLanguageIDYi },
            { "Yiddish", MsoLanguageID.msoLanguageIDYiddish },
            { "Yoruba – Nigeria", MsoLanguageID.msoLanguageIDYoruba },
            { "Zulu/Isizulu – South Africa", MsoLanguageID.msoLanguageIDZulu },
            { "None (Do Not Check Spelling)", MsoLanguageID.msoLanguageIDNoProofing },
        };
    }

    /// <summary>
    /// Walks the slides in presentation order and hands each one to ApplyLanguageToSlide. No try is
    /// needed here, because each slide call catches its own failures.
    /// </summary>
    internal static void ApplyLanguageToPresentation(Microsoft.Office.Interop.PowerPoint.Presentation presentation, MsoLanguageID languageId) {
        foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in presentation.Slides) {
            ApplyLanguageToSlide(slide, languageId);
        }
    }

    /// <summary>
    /// Sets the language on every top-level shape of one slide, reaching groups, tables and
    /// SmartArt through ApplyLanguageToShape.
    /// </summary>
    internal static void ApplyLanguageToSlide(Microsoft.Office.Interop.PowerPoint.Slide slide, MsoLanguageID languageId) {
        // The try wraps the whole loop, so an exception from one shape ends the pass over this
        // slide's remaining shapes. The exception is logged through ILogger.LogExceptionUI and not
        // rethrown, which lets ApplyLanguageToPresentation move on to the next slide.
        try {
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in slide.Shapes) ApplyLanguageToShape(shape, languageId);
        } catch (Exception ex) {
            PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(ex);
        }
    }

    /// <summary>
    /// Picks one branch per shape in a fixed order: table, group, text frame, then SmartArt. The
    /// first match wins, so a shape reporting a text frame never reaches the SmartArt branch, and
    /// shapes matching none of the tests, such as pictures, are left unchanged.
    /// </summary>
    internal static void ApplyLanguageToShape(Microsoft.Office.Interop.PowerPoint.Shape shape, MsoLanguageID languageId) {
        if (shape.HasTable == Microsoft.Office.Core.MsoTriState.msoTrue) {
            // Table rows and columns are 1-based, and both counts are read again on each pass. A
            // 2-by-3 table yields six Cell calls, (1,1) through (2,3), each setting the whole text
            // range of that cell.
            for (Int32 row = 1; row <= shape.Table.Rows.Count; row++) {
                for (Int32 column = 1; column <= shape.Table.Columns.Count; column++) {
                    shape.Table.Cell(row, column).Shape.TextFrame2.TextRange.LanguageID = languageId;
                }
            }
        } else if (shape.Type == MsoShapeType.msoGroup) {
            // Group members recurse through this same method, so groups nested to any depth are
            // reached, including tables or SmartArt inside them.
            foreach (Microsoft.Office.Interop.PowerPoint.Shape groupItem in shape.GroupItems) ApplyLanguageToShape(groupItem, languageId);
        } else if (shape.HasTextFrame == MsoTriState.msoTrue) {
            // TextFrame2.TextRange spans all the text in the frame, so a single assignment sets
            // the language for every paragraph and run.
            shape.TextFrame2.TextRange.LanguageID = languageId;
        } else if (shape.HasSmartArt == MsoTriState.msoTrue) {
            // AllNodes yields nodes at every level of the hierarchy, not only the top-level ones.
            // Each node's shapes are Office core shapes rather than PowerPoint shapes, so they go
            // to ApplyLanguageToCoreShape.
            foreach (Microsoft.Office.Core.SmartArtNode node in shape.SmartArt.AllNodes) {
                foreach (Microsoft.Office.Core.Shape nodeShape in node.Shapes) ApplyLanguageToCoreShape(nodeShape, languageId);
            }
        }
    }
    /// <summary>
    /// Performs the same walk for Microsoft.Office.Core.Shape, the type that SmartArt nodes hand
    /// out. It has no table or text-frame test: anything that is neither a group nor SmartArt goes
    /// straight to TextFrame2, and an exception raised there travels up to the catch in
    /// ApplyLanguageToSlide.
    /// </summary>
    internal static void ApplyLanguageToCoreShape(Microsoft.Office.Core.Shape shape, MsoLanguageID languageId) {
        if (shape.Type == MsoShapeType.msoGroup) {
            foreach (Microsoft.Office.Core.Shape groupItem in shape.GroupItems) ApplyLanguageToCoreShape(groupItem, languageId);
        } else if (shape.HasSmartArt == MsoTriState.msoTrue) {
            // SmartArt found inside a node recurses here as well, so nested SmartArt is followed
            // to any depth.
            foreach (Microsoft.Office.Core.SmartArtNode node in shape.SmartArt.AllNodes) {
                foreach (Microsoft.Office.Core.Shape nodeShape in node.Shapes) ApplyLanguageToCoreShape(nodeShape, languageId);
            }
        } else {
            // The leaf case, where every recursion in this method ends: the whole text range of
            // the core shape receives the language in one assignment.
            shape.TextFrame2.TextRange.LanguageID = languageId;
        }
    }
}
