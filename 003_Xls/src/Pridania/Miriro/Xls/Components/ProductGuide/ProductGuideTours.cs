namespace Pridania.Miriro.Xls.Components.ProductGuide
{
    public static class ProductGuideTours
    {
        public const string KnowledgeBaseTourName = "KnowledgeBaseTour";

        /// <summary>
        /// The tour of the template window, which starts it under this name
        /// </summary>
        public const string SmallTourName = "Excel-Plugin/Tabellengestaltung-Render-Design-GUI";
    }
}
