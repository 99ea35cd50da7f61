using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The skills of the "skillconfig" config ("content" rows), keyed by id. Update needs
	/// localizationService set (names and details become their texts) and the activities already
	/// updated: a skill with a discount_rate gets the DiscountSkill activity, whose window decides
	/// when the discount applies.
	/// </summary>
	public class SkillDic : ISkillDic
	{
		private readonly Dictionary<int, ISkill> _skills = new Dictionary<int, ISkill>();

		[Inject]
		public IActivityConfig activityConfig { get; set; }

		public ILocalizationService localizationService { private get; set; }

		public IDictionary<int, ISkill> skills
		{
			get { return _skills; }
		}

		/// <summary>
		/// Null for an unknown id.
		/// </summary>
		public ISkill getSkillByID(int id)
		{
			ISkill skill;
			_skills.TryGetValue(id, out skill);
			return skill;
		}

		public void Update(JSONNode data)
		{
			_skills.Clear();
			JSONArray content = data.GetCollection("content", null);
			if (content == null)
			{
				return;
			}
			IActivity discount = activityConfig == null ? null : activityConfig.GetActivity((int)ActivityType.DiscountSkill);
			foreach (JSONNode node in content)
			{
				ISkill skill = new Skill();
				skill.Update(node);
				skill.name = localizationService.GetText(skill.name);
				skill.detail = localizationService.GetText(skill.detailKey);
				if (skill.discount_rate > 0)
				{
					skill.activity = discount;
				}
				// A repeated id replaces the earlier row.
				_skills[skill.id] = skill;
			}
		}
	}
}
