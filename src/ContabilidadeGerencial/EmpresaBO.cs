/*
 * A company business object with a legal name, CNPJ or CPF text, a legal-person flag and a
 * headquarters address.
 */
using Domain.Financeiro;
using Infra.repositorios.repUtils;

namespace Domain.ContabilidadeGerencial
{
  public class EmpresaBO : BasicBO
  {
    private string razaoSocial;
    public string RazaoSocial { get => razaoSocial; set { if (razaoSocial == value) return; razaoSocial = value; OnPropertyChanged(PropertyNames.RazaoSocial); } }

    private string cnpjCpf;
    public string CnpjCpf { get => cnpjCpf; set { if (cnpjCpf == value) return; cnpjCpf = value; OnPropertyChanged(PropertyNames.CnpjCpf); } }

    private bool isJuridica;
    public bool IsJuridica { get => isJuridica; set { if (isJuridica == value) return; isJuridica = value; OnPropertyChanged(PropertyNames.IsJuridica); } }

    private Endereco enderecoDaSede;
    public Endereco EnderecoDaSede { get => enderecoDaSede; set { if (enderecoDaSede == value) return; enderecoDaSede = value; OnPropertyChanged(PropertyNames.EnderecoDaSede); } }

    /// <summary>
    /// Endereco is a plain class without notifications, so editing its fields leaves EmpresaBO
    /// silent; only assigning a different Endereco instance raises PropertyChanged.
    /// </summary>
    public class Endereco
    {
      public string Logradouro { get; set; }
      public string Numero { get; set; }
      public string Complemento { get; set; }
      public string Cep { get; set; }
      public MunicipioBO Municipio { get; set; }
    }
  }
}
