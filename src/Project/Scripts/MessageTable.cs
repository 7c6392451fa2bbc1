// 메시지 테이블(StringTable)을 쓰는 스킬, 테크트리 파일들이 using 하는 이름공간
namespace MessageTable
{
}
