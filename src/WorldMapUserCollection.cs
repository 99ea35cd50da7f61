/*
 * Places friend pictures beside the levels they have reached on one map page and passes the local
 * player's picture to the avatar. At most three friends share a level; each later friend is
 * shifted by FRIEND_PICTURE_OFFSET times its place in the stack. Pictures are reused per
 * facebookId until RemoveAll destroys every child and clears both dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using Alsanor.Hex4;

public class WorldMapUserCollection: MonoBehaviour
{
	private const int MAX_FRIEND_IMAGES_PER_NODE = 3;

	public GameObject userPicPrefab;
	public WorldMapAvatar _avatar;

	private Dictionary<string, WorldMapUserPic> _friendPictures = new Dictionary<string, WorldMapUserPic>();
	private Dictionary<int, int> _friendCountPerLevel = new Dictionary<int, int>();

	public void SetUserData(List<FacebookUserViewData> userData, WorldMapPath_New map)
	{
		if (userData == null)
			return;

		// Counts restart on each call, but pictures from earlier calls keep their place unless
		// they are reused.
		_friendCountPerLevel.Clear();
		foreach (FacebookUserViewData data in userData)
		{
			if (map.isLevelInMap(data.maxLevelIndex))
			{
				if (data.isLocalPlayer)
					SetLocalePlayer(data);
				else
				{
					int count;
					_friendCountPerLevel.TryGetValue(data.maxLevelIndex, out count);
					if (count < MAX_FRIEND_IMAGES_PER_NODE)
					{
						_friendCountPerLevel[data.maxLevelIndex] = count + 1;
						data.position = map.GetPassedLevelNodePosition(data.maxLevelIndex);								
						WorldMapUserPic friendPic;
						if (!_friendPictures.TryGetValue(data.facebookId, out friendPic))
						{
							GameObject obj = GameObject.Instantiate(userPicPrefab) as GameObject;
							obj.transform.parent = transform;
							friendPic = obj.GetComponent<WorldMapUserPic>();
							_friendPictures[data.facebookId] = friendPic;
						}

						friendPic.SetSprite(data.facebookPicture);
						// Only the first picture at a level shows the arrow, and depth follows
						// stack order. Example: the third friend at a level has count 2, so it
						// gets no arrow and two offsets.
						friendPic.SetArrow(count == 0);
						friendPic.SetDepth(count);
						friendPic.transform.localPosition = transform.InverseTransformPoint(data.position)
							+ (WorldMapUserPic.FRIEND_PICTURE_OFFSET * count);
					}
				}
			}
		}
	}
	
	void SetLocalePlayer(FacebookUserViewData user)
	{
		_avatar.SetUserPicture(user.facebookPicture);
	}
	
	public void RemoveAll()
	{
		foreach (Transform child in transform)
			Destroy(child.gameObject);
		
		_friendCountPerLevel.Clear();
		_friendPictures.Clear();
	}
}
