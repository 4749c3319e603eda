insert into SysCode values ('Color', 'Red', 'R', 1);
insert into SysCode values ('Color', 'Green', 'G', 2);
insert into Sys_Parm values ('Size', 'L', 'Large', 2, '1');
insert into Sys_Parm values ('Size', 'S', 'Small', 1, '1');
insert into Sys_Parm values ('Size', 'X', 'Retired', 3, '0');
