using System;
using System.Xml.Serialization;

namespace com.alrivex.battlecat.data {
	/// <summary>
	/// CombineList holds a start position followed by three mercenary indices, except type 6, which
	/// lists nine indices, one per slot.
	/// </summary>
	[Serializable]
	public class MercenaryCombineTable
	{
		// 조합 인덱스
		public int Index;
		// 조합 이름
		public string Name;
		// 조합 설명
		public string Desc;
		// 아이콘 번호
		public int IconResource;
		// 조합 타입
		public int CombineType;
		// 조합 기준값
		public int CombineValue;
		// 조합 목록들 - 첫번째 값은 배열의 시작 위치, 나머지는 용병 인덱스 리스트를 가지고 있습니다.
		public int[] CombineList;
		// 등급 - 조합의 난이도 등급, 힌트 제공시 참고
		public int Grade;
		// 보상 종류
		public int RewardType;
		// 보상 값
		public float RewardValue;
	}
}
