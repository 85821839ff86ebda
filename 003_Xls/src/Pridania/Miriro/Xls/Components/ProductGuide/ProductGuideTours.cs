namespace Pridania.Miriro.Xls.Components.ProductGuide
{
    public static class ProductGuideTours
    {
        public const string KnowledgeBaseTourName = "KnowledgeBaseTour";

        public const string SmallTourName = "SmallTour";
    }
}
