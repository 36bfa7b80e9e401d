namespace Brarivik.ServiceTool
{
}
