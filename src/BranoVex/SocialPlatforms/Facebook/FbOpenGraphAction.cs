/*
 * Holds one Open Graph action to publish: action type, object type and a parameter, plus ToString
 * for logging.
 */
namespace BranoVex.SocialPlatforms.Facebook
{
	public class FbOpenGraphAction
	{
		public FbOpenGraphActionType ActionType{ get; set; }

		public FbOpenGraphObjectType ObjectType{ get; set;}

		public string Param{get;set; }

		public override string ToString ()
		{
			return string.Format ("FbOpenGraphAction[actionType={0}, objectType={1}, param={2}]",
				ActionType, ObjectType, Param);
		}
	}
}
