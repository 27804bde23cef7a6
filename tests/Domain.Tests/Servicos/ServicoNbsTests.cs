/*
 * Tests that ServicoNbsBO.Atualiza copies a service DTO's fields and nested cadastro ids onto the
 * object. It also checks that the tax situation and tax class properties are looked up through the
 * repository by those ids. Unknown ids throw, and a null id yields null.
 */
using System;
using DataTransfer.DTO;
using Domain.interfaces;
using Domain.Servicos;
using Domain.Vendas;
using NSubstitute;
using Xunit;

namespace Domain.Tests.Servicos
{
  public class ServicoNbsTests
  {
    [Fact]
    public void Atualiza_copia_o_dto_e_consulta_a_situacao_e_a_classe_tributarias()
    {
      var repositorio = Substitute.For<IRepositorio>();
      var situacao = new SituacaoTributariaBO();
      var classe = new ClasseTributariaBO();
      // Only ids 200 and 200001 are configured on the substitute. Ids 5 and 6, used further down,
      // are not, which is what drives the not-found exceptions.
      repositorio.SituacoesTributarias.ConsultaSituacaoTributaria(200).Returns(situacao);
      repositorio.ClassesTributarias.ConsultaClasseTributaria(200001).Returns(classe);
      var servico = new ServicoNbsBO { Repositorio = repositorio };

      servico.Atualiza(new ServicoNbsDTO
      {
        Id = 12, TimeStamp = new byte[] { 7 }, Codigo = "1.0101.11.00", Nome = "Serviços de colheita", IndOp = "020101",
        SituacaoTributaria = new ServicoNbsDTO.Cadastro { Id = 200 }, ClasseTributaria = new ServicoNbsDTO.Cadastro { Id = 200001 }
      });

      // The ids of the nested cadastros become IdSituacaoTributaria and IdClasseTributaria.
      Assert.Equal(new object[] { 12, "1.0101.11.00", "Serviços de colheita", "020101", 200, 200001 },
        new object[] { servico.Id, servico.Codigo, servico.Nome, servico.IndOp, servico.IdSituacaoTributaria, servico.IdClasseTributaria });
      Assert.Equal(new byte[] { 7 }, servico.TimeStamp);
      Assert.Same(situacao, servico.SituacaoTributaria);
      Assert.Same(classe, servico.ClasseTributaria);
      // The looked-up class is handed the service's repository, so its own lookups go through the
      // same substitute.
      Assert.Same(repositorio, classe.Repositorio);

      servico.IdSituacaoTributaria = 5;
      servico.IdClasseTributaria = 6;
      // Both messages are pinned word for word and include the unknown id.
      Assert.Equal("Situacao tributária 5 não encontrada!", Assert.Throws<Exception>(() => servico.SituacaoTributaria).Message);
      Assert.Equal("Classe tributária 6 não encontrada!", Assert.Throws<Exception>(() => servico.ClasseTributaria).Message);
      // A null id skips the lookup and returns null instead of throwing.
      servico.IdSituacaoTributaria = null;
      Assert.Null(servico.SituacaoTributaria);
    }
  }
}
