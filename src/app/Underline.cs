using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{	
	public enum FeedbackType 
	{
		kNoFeedback,
		kGoodOneW,
		kExcellentW,
		kFantasticW,
		kIncredibleW,
		kBrilliantW,
		kAwesomeW,
		kGoodOneB,
		kExcellentB,
		kFantasticB,
		kIncredibleB,
		kBrilliantB,
		kAwesomeB,
		kAlreadyUsed,
		kNewWave,
		kGameOver,
		kTimesUp
	}
}
