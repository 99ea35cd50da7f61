/*
 * Keeps buffs by id, rebuilt from the "content" array on each Update with name and description
 * localized, and looked up by id.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public class BuffDic : IBuffDic, IUpdateable
	{
		private Dictionary<int,IBuff> _buffs = new Dictionary<int, IBuff>();

		public ILocalizationService localizationService { get; set; }

		public IDictionary<int,IBuff> buffs {
			get{
				return _buffs;
			}
		}

        public IBuff getBuffById(int id)
        {
            // Returns null for an unknown id instead of throwing.
            if(buffs.ContainsKey(id))
            {
                return buffs[id];
            }

            return null;
        }

		public void Update (JSONNode data)
		{
			buffs.Clear();

			JSONArray buffsArray = data.GetCollection("content");

            foreach (JSONNode buffData in buffsArray) {

				IBuff buff = new Buff();
                buff.Update(buffData);
				// Overwrites the keys with localized text, so localizationService must be set
				// before Update; a repeated id keeps the last buff.
				buff.buff_desc = localizationService.GetText(buff.buff_desc);
				buff.buff_name = localizationService.GetText(buff.buff_name);

			
				buffs[buff.id] = buff;
			}
		}
	 }
}
