namespace Devices
{

}
