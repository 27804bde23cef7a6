using System;
using Infra.repositorios.repUtils;

namespace Domain.Financeiro
{
  public class ContaAPagarBO : BasicBO
  {
    private string origem;
    public string Origem { get => origem; set { if (origem == value) return; origem = value; OnPropertyChanged(PropertyNames.Origem); } }

    private string formaDeCobranca;
    public string FormaDeCobranca { get => formaDeCobranca; set { if (formaDeCobranca == value) return; formaDeCobranca = value; OnPropertyChanged(PropertyNames.FormaDeCobranca); } }

    private string codigoDeBarras;
    public string CodigoDeBarras { get => codigoDeBarras; set { if (codigoDeBarras == value) return; codigoDeBarras = value; OnPropertyChanged(PropertyNames.CodigoDeBarras); } }

    private DateTime dataVencimento;
    public DateTime DataVencimento { get => dataVencimento; set { if (dataVencimento == value) return; dataVencimento = value; OnPropertyChanged(PropertyNames.DataVencimento); } }

    private decimal valorPrincipal;
    public decimal ValorPrincipal { get => valorPrincipal; set { if (valorPrincipal == value) return; valorPrincipal = value; OnPropertyChanged(PropertyNames.ValorPrincipal); } }

    private decimal valorDosDescontos;
    public decimal ValorDosDescontos { get => valorDosDescontos; set { if (valorDosDescontos == value) return; valorDosDescontos = value; OnPropertyChanged(PropertyNames.ValorDosDescontos); } }

    private decimal valorDosJurosProvisionados;
    public decimal ValorDosJurosProvisionados { get => valorDosJurosProvisionados; set { if (valorDosJurosProvisionados == value) return; valorDosJurosProvisionados = value; OnPropertyChanged(PropertyNames.ValorDosJurosProvisionados); } }

    private decimal valorDaMulta;
    public decimal ValorDaMulta { get => valorDaMulta; set { if (valorDaMulta == value) return; valorDaMulta = value; OnPropertyChanged(PropertyNames.ValorDaMulta); } }

    private int idFornecedor;
    public int IdFornecedor { get => idFornecedor; set { if (idFornecedor == value) return; idFornecedor = value; fornecedor = null; OnPropertyChanged(PropertyNames.IdFornecedor); } }

    private ClienteFornecedorBO fornecedor;
    public ClienteFornecedorBO Fornecedor
    {
      get
      {
        if (fornecedor != null) return fornecedor;
        fornecedor = repositorio.ClientesFornecedores.Consulta(idFornecedor);
        if (fornecedor == null) throw new Exception("Fornecedor não encontrado!");
        fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;
        return fornecedor;
      }
    }
  }
}
