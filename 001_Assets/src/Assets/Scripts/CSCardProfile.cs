public class CSCardProfile {
    public int    id        = 0;
    public string L_name   = null; // 공식 이름
    public string S_name   = null; // 단축 이벨
    public string country  = null; // 국가
    public string corp     = null; // 소속
    public string subset   = null; // 출연 작품
    public string era      = null; // 활동 시기
    public string illustrator = null;
    public string CV       = null;
    public string Desc     = null;
}
