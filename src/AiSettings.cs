internal sealed class AiSettings
{
    public string vcd;
    public bool vce;
    public float vcf;
    public float vcg;
    public DriveSettings vci;
}
