internal class CSGachaMgr
{
	public byte machine;      // 0~7, 9~19
	public int startIdx;
	public int endIdx;
	public byte table;        // 0~9 0: 일반 캐쉬샵 1: 일반 골드샵 2: 일반 프리미엄샵 3: 속성 캐쉬샵 4: 속성 골드샵 5: 속성 프리미엄샵
	public byte costType;     // 1: 캐쉬 2: 골드 3: 프리미엄
	public int cost;          // 한번 뽑을 때마다 소모하는 비용
	public int range;

	public CSGachaMgr() { }
}
