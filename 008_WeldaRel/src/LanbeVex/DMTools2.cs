namespace DMTools2
{
}
