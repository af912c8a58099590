namespace FenvoniaCommon
{
}
