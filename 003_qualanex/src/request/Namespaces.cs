// qualanex.request: 呼び出し側がusingで名前を挙げる名前空間. この中の型は使われていない.
namespace qualanex.request
{
}
