namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
    /// <summary>
    /// Common base class for all data managers.
    /// </summary>
    public class BaseDataManager
    {
		/// <summary>
		/// Assigned to the scope of Internal since this is a utility class for the BusinessEntities assembly.
		/// </summary>
        internal BaseDataManager()
        {
        }
    }
}
