public class DALTELIX_MD5
{
}
